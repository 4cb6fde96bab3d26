/*
 * Wraps one string array exposed through the Result property.
 */
namespace Google
{
    public class ReslutModel
    {
        private string[] result;
        public string[] Result { get => result; set => result = value; }
    }
}
