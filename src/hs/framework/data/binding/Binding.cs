using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace hs.framework.data.binding
{
    /// <summary>
    /// Keeps members of a target in step with properties of a DependencyObject source. The map
    /// pairs a source property name with a target property/field name; bind pushes the current
    /// values at once, and every later SET(name, ...) on the source pushes that property again.
    /// </summary>
    public class Binding
    {
        class Link
        {
            public DependencyObject source;
            public object target;
            public Hashtable map;

            public void changed(DependencyObject sender, string name, object value)
            {
                if (!map.ContainsKey(name))
                    return;
                // Drop the link once a Unity target has been destroyed.
                if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
                {
                    unbind(source, target);
                    return;
                }
                push(name);
            }

            public void push(string name)
            {
                PropertyInfo p = source.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                object value = p != null && p.CanRead ? p.GetValue(source, null) : source.GET(name, null);
                ObjectUtils.setValue(target, map[name].ToString(), value);
            }
        }

        static List<Link> links = new List<Link>();

        public static void bind(DependencyObject source, object target, Hashtable map, BindingMode mode = BindingMode.ONE_WAY, object[] args = null)
        {
            Link link = new Link();
            link.source = source;
            link.target = target;
            link.map = map;
            links.Add(link);
            source.propertyChanged += link.changed;
            foreach (object name in map.Keys)
                link.push(name.ToString());
        }

        /// <summary>Removes every binding from source to target.</summary>
        public static void unbind(DependencyObject source, object target)
        {
            for (int i = links.Count - 1; i >= 0; i--)
            {
                if (links[i].source == source && ReferenceEquals(links[i].target, target))
                {
                    source.propertyChanged -= links[i].changed;
                    links.RemoveAt(i);
                }
            }
        }
    }
}
