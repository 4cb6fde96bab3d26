namespace Google
{
    public class ReslutModel
    {
        private string[] d;
        public string[] Result { get => d; set => d = value; }
    }
}
