/*
 * Mode argument for Binding.bind; ONE_WAY, the only value, is its default.
 */
namespace hs.framework.data.binding
{
    public enum BindingMode
    {
        ONE_WAY
    }
}
