/*
 * Gift record whose properties each read and write an entry through DependencyObject's GET and
 * SET, using the property name as the key. GET is given a fallback for a missing key: null for
 * upid and pid, 0 for every integer field, and an empty string for the other text fields. The
 * integer getters unbox the stored object directly to int, so anything stored under those keys
 * must be a boxed int; a string or long would throw on the cast instead of converting.
 */
using hs.framework.data;

namespace GardeVio
{
    public class GiftData: DependencyObject
    {
        /// <summary>
        /// Unlike name, purpose, paykey and catename, upid and pid fall back to null, so callers
        /// must check for null rather than for an empty string.
        /// </summary>
        public string upid
        {
            get
            {
                return (string)GET("upid", null);
            }
            set
            {
                SET("upid", value);
            }
        }
        public string pid
        {
            get
            {
                return (string)GET("pid", null);
            }
            set
            {
                SET("pid", value);
            }
        }

        /// <summary>
        /// An absent value reads as 0, which cannot be told apart from a stored zero.
        /// </summary>
        public int bonuschips
        {
            get
            {
                return (int)GET("bonuschips", 0);
            }
            set
            {
                SET("bonuschips", value);
            }
        }
        /// <summary>
        /// createdate, deadline and timelen are stored as plain integers; no conversion to dates or
        /// durations happens here.
        /// </summary>
        public int createdate
        {
            get
            {
                return (int)GET("createdate", 0);
            }
            set
            {
                SET("createdate", value);
            }
        }
        public int deadline
        {
            get
            {
                return (int)GET("deadline", 0);
            }
            set
            {
                SET("deadline", value);
            }
        }
        public int amount
        {
            get
            {
                return (int)GET("amount", 0);
            }
            set
            {
                SET("amount", value);
            }
        }
        public int status
        {
            get
            {
                return (int)GET("status", 0);
            }
            set
            {
                SET("status", value);
            }
        }
        /// <summary>
        /// price and oriprice are separate keys, so setting one does not change the other.
        /// </summary>
        public int price
        {
            get
            {
                return (int)GET("price", 0);
            }
            set
            {
                SET("price", value);
            }
        }
        public int timelen
        {
            get
            {
                return (int)GET("timelen", 0);
            }
            set
            {
                SET("timelen", value);
            }
        }
        public int oriprice
        {
            get
            {
                return (int)GET("oriprice", 0);
            }
            set
            {
                SET("oriprice", value);
            }
        }
        /// <summary>
        /// The empty-string fallback lets callers use name directly for display without a null
        /// check.
        /// </summary>
        public string name
        {
            get
            {
                return (string)GET("name", string.Empty);
            }
            set
            {
                SET("name", value);
            }
        }
        public string purpose
        {
            get
            {
                return (string)GET("purpose", string.Empty);
            }
            set
            {
                SET("purpose", value);
            }
        }
        public string paykey
        {
            get
            {
                return (string)GET("paykey", string.Empty);
            }
            set
            {
                SET("paykey", value);
            }
        }
        public string catename
        {
            get
            {
                return (string)GET("catename", string.Empty);
            }
            set
            {
                SET("catename", value);
            }
        }
    }
}
