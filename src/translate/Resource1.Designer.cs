namespace Google {
    using System;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource1() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Google.Resource1", typeof(Resource1).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 function TL(a) 的本地化字符串。
        /// </summary>
        internal static string js {
            get {
                return ResourceManager.GetString("js", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 function Ez(a) { return encodeURIComponent(String(a))} 的本地化字符串。
        /// </summary>
        internal static string js2 {
            get {
                return ResourceManager.GetString("js2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 f.req=%5B%5B%5B%22MkEWBc%22%2C%22%5B%5B%5C%22{0}%5C%22%2C%5C%22auto%5C%22%2C%5C%22{1}%5C%22%2Ctrue%5D%2Cnull%5D%22%0A%2Cnull%0A%2C%22generic%22%5D%5D%5D&amp; 的本地化字符串。
        /// </summary>
        internal static string postString {
            get {
                return ResourceManager.GetString("postString", resourceCulture);
            }
        }
    }
}
