namespace GardeVio
{
    /// <summary>
    /// A chat emoticon or table gift item from the props list. deadline 0 means not owned or
    /// expired.
    /// </summary>
    public class SmileObj
    {
        public string pid { get; set; }
        public string name { get; set; }
        public string purpose { get; set; }
        public int price { get; set; }
        public int deadline { get; set; }
    }
}
