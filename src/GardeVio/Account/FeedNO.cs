namespace GardeVio.Account
{
    /// <summary>
    /// Feed kinds; the name is sent as the feed id and the number names the picture.
    /// </summary>
    public enum FeedNO
    {
        FEED_FIRST_LOGIN = 1,
        FEED_BANKER,
        FEED_BANKER_TWENTY,
        FEED_WIN_FIRST,
        FEED_WIN_LEOPARD,
        FEED_DAY_LOGIN,
        FEED_WIN_AA,
        FEED_WIN_KK,
        FEED_WIN_QQ,
        FEED_WIN_JJ,
        FEED_WIN_1010,
        FEED_WIN_99,
        FEED_WIN_88,
        FEED_WIN_77,
        FEED_WIN_66,
        FEED_WIN_55,
        FEED_WIN_44,
        FEED_WIN_33,
        FEED_WIN_22,
        FEED_WIN_9,
        FEED_WIN_8,
        FEED_WIN_7,
        FEED_DAY_SIGN,
        FEED_SEND_CHIP,
        FEED_IS_FAN
    }
}
