/*
 * Abstract base for named units: the name is set once by a subclass constructor, ToString returns
 * it, and FullName puts the runtime class name in front of it.
 */
namespace Brirefen.Statistics.Units
{
    public abstract class Unit
    {
        protected Unit(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string FullName => $"{GetType().Name}.{Name}";

        public override string ToString()
        {
            return Name;
        }
    }
}
