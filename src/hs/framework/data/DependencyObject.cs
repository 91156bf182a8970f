using System.Collections;

namespace hs.framework.data
{
    public delegate void PropertyChangeHandler(DependencyObject sender, string name, object value);

    /// <summary>
    /// A property store: each property reads GET(name, default) and writes SET(name, value).
    /// Every SET raises propertyChanged (Binding listens to it).
    /// </summary>
    public class DependencyObject
    {
        internal Hashtable properties = new Hashtable();
        public event PropertyChangeHandler propertyChanged;

        public object GET(string name, object defaultValue)
        {
            return properties.ContainsKey(name) ? properties[name] : defaultValue;
        }

        public void SET(string name, object value)
        {
            properties[name] = value;
            if (propertyChanged != null)
                propertyChanged(this, name, value);
        }

        /// <summary>
        /// Fills from a server record (Hashtable): each key goes through the property of that name,
        /// its value converted to the property's type; keys without a property are stored as they are.
        /// </summary>
        public void fromObject(object data)
        {
            Hashtable hash = data as Hashtable;
            if (hash == null)
                return;
            foreach (DictionaryEntry e in hash)
                ObjectUtils.setValue(this, e.Key.ToString(), e.Value);
        }
    }
}
