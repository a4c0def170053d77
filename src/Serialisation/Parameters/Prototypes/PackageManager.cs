/*
 * Keeps a list of child prototype systems of type T, gives each one a UniqueId, and serialises
 * both the list and each child through SuperSaverBytesWithId. Local edits go through NewPackage,
 * RemovePackage and RemoveAllPackages. These change Packages at once and queue the change in the
 * add, remove or replace list. Save writes either the whole list (Saving criteria) or only the
 * queued changes (multiplayer sync) under header 9999, then empties the queues. Load reads the
 * same key layout back and builds missing packages with MakeSystem, while children report their
 * edits upward through the ISetCallback methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    /// <summary>
    /// The Guid from GetIdOfSystem is what MakeSystem later receives to rebuild a package, while
    /// UniqueId tells the packages of this manager apart.
    /// </summary>
    public abstract class PackageManager<T> : PrototypeSystem, ISetCallback where T : PrototypeSystem
    {
        /// <summary>
        /// Current packages in the order they were added or loaded; Save may re-sort this list by
        /// UniqueId.
        /// </summary>
        public List<T> Packages = new List<T>();

        /// <summary>
        /// Packages added since the last sync save; Save writes them under keys from 1000, then
        /// clears this list.
        /// </summary>
        private readonly List<T> _addRequests = new List<T>();

        /// <summary>
        /// Packages removed since the last sync save; Save writes only their UniqueId, under keys
        /// from 2000.
        /// </summary>
        private readonly List<T> _removeRequests = new List<T>();

        /// <summary>
        /// Packages that a full Load found already present by UniqueId; Save writes them under keys
        /// from 3000.
        /// </summary>
        private readonly List<T> _replaceRequests = new List<T>();

        /// <summary>
        /// Next UniqueId to hand out; Load raises it past every loaded id so that later NewPackage
        /// calls don't reuse a loaded id.
        /// </summary>
        private uint _uniqueIdCounter = 0;

        /// <summary>
        /// startingId sets where UniqueId numbering begins, while uniqueId is this manager's own id
        /// and goes to the base.
        /// </summary>
        protected PackageManager(uint uniqueId, uint startingId = 0) : base(uniqueId)
        {
            _uniqueIdCounter = startingId;
        }

        /// <summary>
        /// Builds a package of the kind named by the Guid that GetIdOfSystem wrote; returning null
        /// makes Load log a warning and skip that entry.
        /// </summary>
        protected abstract T MakeSystem(Guid id);

        /// <summary>
        /// Returns the Guid saved next to each package's UniqueId, which MakeSystem later receives
        /// to rebuild the package.
        /// </summary>
        protected abstract Guid GetIdOfSystem(T system);
        
        /// <summary>
        /// Called by a child package when it changes. The manager registers itself with its own
        /// callback only once, tracked by _multiplayerSyncChangeRegistered, so many child edits
        /// give one registration. Returns true whenever a callback exists; returns false and logs
        /// an error when none is set.
        /// </summary>
        bool ISetCallback.WeHaveChanged(PrototypeSystem prototypeSystem)
        {
            if (this.CallbackToChangeSyncroniser != null)
            {
                if (!this._multiplayerSyncChangeRegistered)
                {
                    this.CallbackToChangeSyncroniser.WeHaveChanged(this);
                    this._multiplayerSyncChangeRegistered = true;
                }
                return true;
            }
            AdvLogger.LogError("Failed to register a change", LogOptions._AlertDevInGame);
            return false;
        }

        /// <summary>
        /// Forwards a child's local change upward as this manager's own, without touching the sync
        /// flag; logs an error and returns false when no callback is set.
        /// </summary>
        bool ISetCallback.CallLocalChangeFunction(PrototypeSystem prototypeSystem)
        {
            if (this.CallbackToChangeSyncroniser != null)
            {
                this.CallbackToChangeSyncroniser.CallLocalChangeFunction(this);
                return true;
            }
            AdvLogger.LogError("Failed to register a local change", LogOptions._AlertDevInGame);
            return false;
        }

        public bool WriteHeader
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Empties the list and all three queues, so a later sync Save writes no pending changes.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            this.Packages.Clear();
            this._addRequests.Clear();
            this._removeRequests.Clear();
            this._replaceRequests.Clear();
        }

        /// <summary>
        /// Gives the package the next id (a counter of 5 gives UniqueId 5 and leaves the counter at
        /// 6), lists it, queues it as an add and routes its change callbacks to this manager.
        /// </summary>
        public virtual Tt NewPackage<Tt>(Tt system) where Tt : T
        {
            system.UniqueId = this._uniqueIdCounter++;
            this.Packages.Add(system);
            this._addRequests.Add(system);
            this.SomethingChanged(ChangeResponseType.All);
            system.CallbackToChangeSyncroniser = this;
            return system;
        }

        /// <summary>
        /// Drops the package from the live list and queues it so the next sync Save sends its
        /// UniqueId; a package not in the list is still queued.
        /// </summary>
        public virtual void RemovePackage(T system)
        {
            this.Packages.Remove(system);
            this._removeRequests.Add(system);
            this.SomethingChanged(ChangeResponseType.All);
        }

        /// <summary>
        /// Every current package is queued for removal before the list is cleared, so none is lost
        /// from the queue.
        /// </summary>
        public virtual void RemoveAllPackages()
        {
            foreach (T t in this.Packages)
            {
                this._removeRequests.Add(t);
            }
            this.Packages.Clear();
            this.SomethingChanged(ChangeResponseType.All);
        }

        /// <summary>
        /// Acknowledges this manager first, then each package in list order.
        /// </summary>
        public override void MultiplayerChangeAcknowledged()
        {
            base.MultiplayerChangeAcknowledged();
            foreach (T t in this.Packages)
            {
                t.MultiplayerChangeAcknowledged();
            }
        }

        /// <summary>
        /// Key layout under header 9999: a full save writes (Guid, UniqueId) pairs at keys 0 and 1,
        /// then 2 and 3, and so on. A sync save writes replaces from 3000, adds from 1000 and
        /// removes from 2000. Base data and then package data follow, in the order Load reads them.
        /// </summary>
        public override void Save(SuperSaverBytesWithId s, SaveCriteria saveCriteria)
        {
            // Sorting by UniqueId gives a fixed package order whenever the output is networked or
            // human-readable.
            if (Net.IsConnected || JsonPlus.Helper.ReadableJson)
            {
                this.Packages.Sort((T a, T b) => a.UniqueId.CompareTo(b.UniqueId));
            }
            bool written;
            // Full saves list every package, whatever the queues hold.
            if (saveCriteria == SaveCriteria.Saving || saveCriteria == SaveCriteria.SavingOfNonDefaultValues)
            {
                s.WriteHeader(9999u);
                uint num = 0u;
                foreach (T t in this.Packages)
                {
                    s.ById(num++, this.GetIdOfSystem(t), out written);
                    s.ById(num++, t.UniqueId, out written);
                }
            }
            else if (saveCriteria == SaveCriteria.MultiplayerSyncOfChanges && (this._addRequests.Count > 0 || this._removeRequests.Count > 0 || this._replaceRequests.Count > 0))
            {
                // The header is written only when some change is queued, so a sync with nothing
                // queued carries only base and package data.
                s.WriteHeader(9999u);
                // Example: two adds use keys 1000 to 1003, and one replace uses 3000 and 3001.
                uint num2 = 1000u;
                uint num3 = 2000u;
                uint num4 = 3000u;
                using (List<T>.Enumerator enumerator = this._replaceRequests.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        T t2 = enumerator.Current;
                        s.ById(num4++, this.GetIdOfSystem(t2), out written);
                        s.ById(num4++, t2.UniqueId, out written);
                    }
                }
                // Each queue is cleared right after it is written so the same change is not sent
                // twice.
                this._replaceRequests.Clear();
                using (List<T>.Enumerator enumerator = this._addRequests.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        T t3 = enumerator.Current;
                        s.ById(num2++, this.GetIdOfSystem(t3), out written);
                        s.ById(num2++, t3.UniqueId, out written);
                    }
                }
                this._addRequests.Clear();
                using (List<T>.Enumerator enumerator = this._removeRequests.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        T t4 = enumerator.Current;
                        // A removal is sent only if no live package holds that UniqueId any more,
                        // so an id that is in use again is not reported as removed.
                        if (this.GetSystem(t4.UniqueId) == null)
                        {
                            // Removals take one key each, such as 2000 and then 2001.
                            s.ById(num3++, t4.UniqueId, out written);
                        }
                    }
                }
                this._removeRequests.Clear();
            }
            // Base data goes before package data, the order in which Load reads them.
            base.Save(s, saveCriteria);
            foreach (T package in this.Packages)
            {
                // In a sync, only packages that flagged a change are written, and each is
                // acknowledged straight after; other criteria write no package data.
                if (saveCriteria == SaveCriteria.MultiplayerSyncOfChanges && package._multiplayerSyncChangeRegistered)
                {
                    package.Save(s, saveCriteria);
                    package.MultiplayerChangeAcknowledged();
                }
                else if (saveCriteria == SaveCriteria.Saving || saveCriteria == SaveCriteria.SavingOfNonDefaultValues)
                {
                    package.Save(s, saveCriteria);
                }
            }
        }

        /// <summary>
        /// Linear search for the first package with that UniqueId; returns null when none matches.
        /// </summary>
        public T GetSystem(uint uniqueIdOfSystem)
        {
            foreach (T t in this.Packages)
            {
                if (t.UniqueId == uniqueIdOfSystem)
                {
                    return t;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Reads what Save wrote. The result is false only when a full load finds no 9999 header,
        /// and flag2 records whether the package set changed so that SomethingChanged fires once at
        /// the end.
        /// </summary>
        public override bool Load(SuperSaverBytesWithId s, SaveCriteria criteria, Version version = null)
        {
            uint num = 0u;
            bool flag = true;
            bool result = true;
            bool flag2 = false;
            List<uint> list = new List<uint>();
            if (criteria == SaveCriteria.Saving || criteria == SaveCriteria.SavingOfNonDefaultValues)
            {
                if (s.ReadWriteHeader(9999u, ref num))
                {
                    uint num2 = 0u;
                    // Pairs are read from key 0 upward until ById reports a key missing; the flag
                    // from the UniqueId read decides whether the pair is used.
                    while (flag)
                    {
                        Guid id = s.ById(num2++, default(Guid), out flag);
                        uint num3 = (uint)s.ById(num2++, 0, out flag);
                        if (flag)
                        {
                            T t = this.GetSystem(num3);
                            if (t != null)
                            {
                                // A package whose id is already present keeps its object and is
                                // queued as a replace rather than rebuilt.
                                this._replaceRequests.Add(t);
                            }
                            else
                            {
                                t = this.MakeSystem(id);
                                if (t != null)
                                {
                                    t.UniqueId = num3;
                                    this.Packages.Add(t);
                                    this._addRequests.Add(t);
                                }
                            }
                            if (t != null)
                            {
                                flag2 = true;
                                t.CallbackToChangeSyncroniser = this;
                                list.Add(t.UniqueId);
                                // Example: a counter of 3 and a loaded id of 7 leave the counter
                                // at 8, while a loaded id of 2 leaves it at 3.
                                this._uniqueIdCounter = Math.Max(this._uniqueIdCounter, num3 + 1u);
                            }
                            else
                            {
                                AdvLogger.LogWarning("Tried to load a package that does not exist anymore", LogOptions._AlertDevInGame);
                            }
                        }
                    }
                    // Any package whose id was not in the saved list is removed. The loop goes
                    // backwards because RemovePackage shrinks Packages, and each removal is also
                    // queued for the next sync.
                    for (int i = this.Packages.Count - 1; i >= 0; i--)
                    {
                        if (!list.Contains(this.Packages[i].UniqueId))
                        {
                            flag2 = true;
                            this.RemovePackage(this.Packages[i]);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else if (criteria == SaveCriteria.MultiplayerSyncOfChanges && s.ReadWriteHeader(9999u, ref num))
            {
                // Sync entries are read as adds (1000), then replaces (3000), then removes (2000),
                // so an id that appears as both added and removed ends up removed.
                uint num4 = 1000u;
                uint num5 = 2000u;
                uint num6 = 3000u;
                while (flag)
                {
                    Guid id2 = s.ById(num4++, default(Guid), out flag);
                    uint num7 = (uint)s.ById(num4++, 0, out flag);
                    if (flag)
                    {
                        T t2 = this.GetSystem(num7);
                        if (t2 == null)
                        {
                            // Unlike the full load, packages created here are not queued as adds,
                            // so they are not sent on again.
                            t2 = this.MakeSystem(id2);
                            if (t2 != null)
                            {
                                t2.UniqueId = num7;
                                this.Packages.Add(t2);
                            }
                        }
                        if (t2 != null)
                        {
                            flag2 = true;
                            t2.CallbackToChangeSyncroniser = this;
                            list.Add(t2.UniqueId);
                            this._uniqueIdCounter = Math.Max(this._uniqueIdCounter, num7 + 1u);
                        }
                        else
                        {
                            AdvLogger.LogWarning("Tried to load a package that does not exist anymore", LogOptions._AlertDevInGame);
                        }
                    }
                }
                flag = true;
                while (flag)
                {
                    Guid id3 = s.ById(num6++, default(Guid), out flag);
                    uint num8 = (uint)s.ById(num6++, 0, out flag);
                    if (flag)
                    {
                        T t3 = this.GetSystem(num8);
                        // Replaces use the same look-up-or-build rule as adds, so a replace for an
                        // unknown id creates the package.
                        if (t3 == null)
                        {
                            t3 = this.MakeSystem(id3);
                            if (t3 != null)
                            {
                                t3.UniqueId = num8;
                                this.Packages.Add(t3);
                            }
                        }
                        if (t3 != null)
                        {
                            flag2 = true;
                            t3.CallbackToChangeSyncroniser = this;
                            list.Add(t3.UniqueId);
                            this._uniqueIdCounter = Math.Max(this._uniqueIdCounter, num8 + 1u);
                        }
                        else
                        {
                            AdvLogger.LogWarning("Tried to load a package that does not exist anymore", LogOptions._AlertDevInGame);
                        }
                    }
                }
                flag = true;
                while (flag)
                {
                    uint uniqueIdOfSystem = (uint)s.ById(num5++, 0, out flag);
                    if (flag)
                    {
                        // A sync removal runs OnPackageToBeRemovedByMultiplayerSynch first and
                        // does not queue a remove request.
                        T t4 = this.Packages.FirstOrDefault((T t) => t.UniqueId == uniqueIdOfSystem);
                        if (t4 != null)
                        {
                            flag2 = true;
                            this.OnPackageToBeRemovedByMultiplayerSynch(t4);
                            this.Packages.Remove(t4);
                        }
                        else
                        {
                            AdvLogger.LogWarning(string.Format("Did not find package of ID {0} in order to remove it.", uniqueIdOfSystem), LogOptions._AlertDevInGame);
                        }
                    }
                }
            }
            // Base data, then each package's data in the current Packages order, matching the
            // order Save wrote them.
            base.Load(s, criteria, version);
            using (List<T>.Enumerator enumerator = this.Packages.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T t5 = enumerator.Current;
                    t5.Load(s, criteria, version);
                }
            }
            if (flag2)
            {
                this.SomethingChanged(ChangeResponseType.All);
            }
            return result;
        }

        /// <summary>
        /// Hook for subclasses, run just before a sync Load drops a package; it does nothing by
        /// default.
        /// </summary>
        public virtual void OnPackageToBeRemovedByMultiplayerSynch(T system)
        {
        }
    }
}
