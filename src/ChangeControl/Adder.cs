/*
 * Base for a version's change list: the constructor records the subclass's Version, ReleaseDate
 * and Summary with the shared ConfigurationManagement instance, then calls nine virtual hooks in a
 * fixed order, each empty unless overridden. Subclasses fill the hooks with calls to Add, which
 * forwards each entry to ConfigurationManagement.AddToLatestVersion.
 */
using System;

namespace SeltaVel.Core.ChangeControl
{
    public abstract class Adder : IAdder
    {
        public abstract V Version { get; }
        public abstract DateTime ReleaseDate { get; }

        private ConfigurationManagement _c;

        protected virtual string Summary { get; } = null;

        public Adder()
        {
            _c = ConfigurationManagement.Instance;
            // This runs in the base constructor before any derived constructor body, so overrides
            // of Version, ReleaseDate, Summary and the hooks must not depend on state set there.
            _c.SetReleaseDate(Version, ReleaseDate, Summary);


            this.Pink();
            this.Yellow();
            this.Green();
            this.Cyan();
            this.Magenta();
            this.Black();
            this.Red();
            this.Gold();
            this.Brown();
        }

        public virtual void Red()
        {

        }

        public virtual void Pink()
        {

        }

        public virtual void Yellow()
        {

        }

        public virtual void Green()
        {

        }

        public virtual void Cyan()
        {
        }

        public virtual void Magenta()
        {
        }

        public virtual void Black()
        {

        }

        public virtual void Gold()
        {

        }

        public virtual void Brown()
        {

        }

        protected void Add(ChangeType type, params string[] tagThenChange)
        {
            _c.AddToLatestVersion(type, tagThenChange);
        }
    }

    public struct Pair<T>
    {
        public T Version;
        public int Build;

        public Pair(T version, int build)
        {
            Version = version;
            Build = build;
        }
    }
}
