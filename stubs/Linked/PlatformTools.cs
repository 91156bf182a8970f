// Stand-in for the platform SDKs' store and sign-in (channel stores, Google Play): no store or sign-in is reachable here,
// so every purchase is unpaid, the product list is a small catalogue file, and every sign-in fails, through the callers' failure branches.
using System.Collections;
using GardeVio;
using UnityEngine;

public delegate void PFOperationCallback(PlatformType platform, string data);
public delegate void PFGetProductListCallback(PlatformType platform, ArrayList data);

public static class PlatformExtension
{
    public static string NormalizePlatform(this PlatformType type)
    {
        return "pf_" + type.ToString().Replace("PLATFORM_", string.Empty).ToLower();
    }
}

public class PlatformTools
{
    public class PayInfo
    {
        public PlatformType platform;
        public Player player;
        public PayItem item;

        public PayInfo(PlatformType platform, Player player, PayItem item)
        {
            this.platform = platform;
            this.player = player;
            this.item = item;
        }
    }

    public static readonly PlatformTools instance = new PlatformTools();

    // Set only by a test's own call: the store's reply to the next purchase, used once.
    public static string TestPaidOnce;

    internal static string TakeTestPaid()
    {
        string reply = TestPaidOnce;
        TestPaidOnce = null;
        return reply;
    }

    // Channel-store builds sign in only through their store's account.
    public static bool IsPlatformStrongRestrict(PlatformType type)
    {
        return type != PlatformType.PLATFORM_GOOGLE && type != PlatformType.PLATFORM_UNDEFINE;
    }

    public void IssuePlatformPay(PayInfo info, PFOperationCallback onStart, PFOperationCallback onFinish, PFOperationCallback onCheckOver)
    {
        Debug.Log("PlatformTools.IssuePlatformPay " + info.platform + ": " + (info.item == null ? null : info.item.name) + " for uid " + (info.player == null ? null : info.player.uid.ToString()));
        if (onFinish != null)
        {
            onFinish(info.platform, TakeTestPaid() ?? "{\"status\":\"-1\"}");
        }
    }

    // The store's catalogue: stubs/Linked/products.txt beside the program, one product a line (icon id, name, price, golds,
    // tab-separated), answered a second later (wall clock) as a store's round trip.
    public void GetProductList(PlatformType type, PFOperationCallback onStart, PFGetProductListCallback onFinish)
    {
        ArrayList list = new ArrayList();
        foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "products.txt")))
        {
            string[] f = line.Split('\t');
            if (f.Length == 4) list.Add(new PayItem { icon = f[0], name = f[1], price = f[2], golds = long.Parse(f[3]) });
        }
        Debug.Log("PlatformTools.GetProductList " + type + ": " + list.Count + " products");
        System.DateTime due = System.DateTime.Now.AddSeconds(1);
        FrameDelayCall.DelayCall answer = null;
        answer = delegate() { if (System.DateTime.Now < due) FrameDelayCall.Add(answer, 1); else if (onFinish != null) onFinish(type, list); };
        FrameDelayCall.Add(answer, 1);
    }

    public void IssuePlatformLogin(PlatformType type, PFOperationCallback onStart, PFOperationCallback onFinish)
    {
        Debug.Log("PlatformTools.IssuePlatformLogin " + type + ": sign-in not available here");
        if (onFinish != null)
        {
            onFinish(type, string.Empty);
        }
    }

    public void IssuePlatformLogout(PlatformType type, PFOperationCallback onFinish)
    {
        Debug.Log("PlatformTools.IssuePlatformLogout " + type);
        if (onFinish != null)
        {
            onFinish(type, string.Empty);
        }
    }

    public void PlaceHttpLogin(string userId, string userName, string token, string platform, PFOperationCallback onFinish)
    {
        Debug.Log("PlatformTools.PlaceHttpLogin " + platform + " user " + userId + ": sign-in not available here");
    }
}
