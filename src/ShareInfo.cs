/*
 * Typed wrapper around the base class's key-value storage that holds the content of a share. Each
 * string property reads its key through GET, passing string.Empty as the default, and writes back
 * through SET under the same key.
 */
using GardeVio;


/// <summary>
/// Share info.
/// </summary>
public class ShareInfo : hs.framework.data.DependencyObject
{
    public ShareInfo () {
    }

    public string content {
        // The getter casts GET's result to string, so a non-string value stored under this key
        // would fail the cast when it is read.
        get { return (string)GET("content",string.Empty);}
        set { SET("content",value);}
    }


    public string image {
        get { return (string)GET("image",string.Empty);}
        set { SET("image",value);}
    }

    public string title {
        get { return (string)GET("title",string.Empty);}
        set { SET("title",value);}
    }

    public string description {
        get { return (string)GET("description",string.Empty);}
        set { SET("description",value);}
    }

    public string url {
        get { return (string)GET("url",string.Empty);}
        set { SET("url",value);}
    }


    public string type {
        get { return (string)GET("type",string.Empty);}
        set { SET("type",value);}
    }


    public string siteUrl {
        get { return (string)GET("siteUrl",string.Empty);}
        set { SET("siteUrl",value);}
    }

    public string site {
        get { return (string)GET("site",string.Empty);}
        set { SET("site",value);}
    }

    public string musicUrl {
        get { return (string)GET("musicUrl",string.Empty);}
        set { SET("musicUrl",value);}
    }

}
