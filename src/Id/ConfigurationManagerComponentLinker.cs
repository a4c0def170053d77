/*
 * Resolves component references. Components are registered by Guid and references are queued;
 * LinkAll then replaces each valid reference's ComponentId with the registered instance, looking
 * in a second linker if this one has no match. Linked references share that instance, so later
 * changes to it, such as the fresh Guids from CreateNewGuidsAndLinkAll, show through every
 * reference. Components and references must be added before linking.
 */
using System;
using System.Collections.Concurrent;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Id
{
    public class ConfigurationManagerComponentLinker
    {
        private ConcurrentDictionary<Guid, ComponentId> ComponentIdDictionary = new ConcurrentDictionary<Guid, ComponentId>();
        private ConcurrentBag<ReferenceToComponentId> ReferencesToLink = new ConcurrentBag<ReferenceToComponentId>();

		/// <summary>
		/// This flag is static, so it applies to every linker at once. It only controls the
		/// duplicate-key message in AddComponent.
		/// </summary>
		public static bool IntenseLogging = false;
		
        public void ClearAll()
        {
            // Swaps in new, empty collections instead of clearing the old ones.
            ComponentIdDictionary = new ConcurrentDictionary<Guid, ComponentId>();
            ReferencesToLink = new ConcurrentBag<ReferenceToComponentId>();
        }

        public void AddComponent(ComponentId componentId)
        {
            // On a duplicate Guid the first registered instance is kept and the new one is
            // dropped. A message is logged only when IntenseLogging is on.
            if( ComponentIdDictionary.ContainsKey(componentId.Guid))
            {
			    if(IntenseLogging)
				{
					AdvLogger.LogInfo(string.Format("Key already held for {0} and it is held by {1}. CURRENTLY THESE WARNINGS ONLY GIVEN FOR ITEMDUPLICATEANDMODIFY.",
						componentId.ToString(), ComponentIdDictionary[componentId.Guid].ToString()
						), LogOptions.None);
				}
            }
            else
            {
                if (!ComponentIdDictionary.TryAdd(componentId.Guid, componentId))
                {
                    AdvLogger.Log(LogPriority.Major, "Did not manage to add component to dictionary in the linker which suggests an unforeseen multi-threading issue", LogOptions.FailTesting | LogOptions.Hud);
                }
            }
        }

        public void AddReferenceToComponent(ReferenceToComponentId refToComponentId)
        {
            if(refToComponentId == null)
            {
                AdvLogger.Log(LogPriority.Major, "Reference was null here", LogOptions.StackTrace);
            }
            else
            {
                ReferencesToLink.Add(refToComponentId);
            }
        }

        public void LinkAll(ConfigurationManagerComponentLinker otherLinker = null)
        {
            // Each link increments NumberOfReferencesToThis on the shared instance, so running
            // LinkAll twice over the same queue counts every reference twice.
            foreach( var  referenceToComponentId in ReferencesToLink )
            {
                // References that fail IsValidReference are skipped without any log.
                if( referenceToComponentId.IsValidReference )
                {
                    ComponentId myId;
                    // The lookup key is the Guid held by the reference's current ComponentId, and
                    // this linker is searched before otherLinker.
                    if( ComponentIdDictionary.TryGetValue(referenceToComponentId.Reference.Guid, out myId))
                    {
                        referenceToComponentId.Reference = myId;
                        myId.NumberOfReferencesToThis++;
                    }
					else if (otherLinker != null && otherLinker.ComponentIdDictionary.TryGetValue(referenceToComponentId.Reference.Guid, out myId))
					{
						referenceToComponentId.Reference = myId;
						myId.NumberOfReferencesToThis++;
					}
					else
					{
						AdvLogger.LogError(string.Format("Could not retrieve the 'linked' reference for {0}", referenceToComponentId), LogOptions._AlertDevInGame );
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a single reference against this linker only, with no fallback linker and no
        /// change to NumberOfReferencesToThis.
        /// </summary>
        public void GetTheReferenceForThisRuntimeReference(ReferenceToComponentId reference)
        {
            if (reference.IsValidReference)
            {
                ComponentId myId;
                if (ComponentIdDictionary.TryGetValue(reference.Reference.Guid, out myId))
                {
                    reference.Reference = myId;
                }
                else
                {
                    AdvLogger.LogError(string.Format("Could not retrive the 'linked' reference for {0}", reference), LogOptions._AlertDevInGame);
                }
            }
        }

        public void CreateNewGuidsAndLinkAll(ConfigurationManagerComponentLinker otherLinker = null)
        {
            // Linking first ties the references to the registered instances, so the new Guids
            // below reach them. The dictionary keys keep the old Guids, and components found only
            // in otherLinker get no new Guid.
            LinkAll(otherLinker);
            foreach (var componentId in ComponentIdDictionary.Values)
            {
                componentId.Guid = Guid.NewGuid();
            }
        }
    }
}
