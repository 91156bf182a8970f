namespace GardeVio
{
    /// <summary>
    /// One room kind of the lobby list (RoomData.analyzeRoomInfo). sngid up to 10 is a
    /// sit-and-go; cash rooms use the SCENE_* tiers. Sorted members are properties, as
    /// SortTemplate reads them by name.
    /// </summary>
    public class RoomInfo
    {
        public const int SCENE_PRIMARY = 12;
        public const int SCENE_INTERMEDIATE = 13;
        public const int SCENE_ADVANCED = 14;

        public int sngid { get; set; }
        public int maxPos { get; set; }
        public long smallBlind { get; set; }
        public long minBuyIn { get; set; }
        public long midBuyIn { get; set; }
        public long maxBuyIn { get; set; }
        // Seconds a player has to act.
        public int outstime { get; set; }
        public bool nshow { get; set; }
        public string tablename { get; set; }
        public int onlinenum { get; set; }
        public int sorttableid { get; set; }
        public long sngChips { get; set; }
        public int sngcard { get; set; }
        public long sngBonusChips { get; set; }
        public long sngServeChips { get; set; }
    }
}
