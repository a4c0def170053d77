/*
 * Pairs a value with a name; the two constructors take their arguments in either order and do the
 * same thing.
 */
namespace SeltaVel.Core.Widgets
{
    public class NamedItem<T>
    {
        public string Name { get; }
        public T Item { get; }

        public NamedItem(string name, T item)
        {
            Name = name;
            Item = item;
        }

        public NamedItem(T item, string name)
        {
            Name = name;
            Item = item;
        }
    }
}
