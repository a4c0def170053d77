using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Blueprints
{
    public class ForceParameters
    {
        public string VehicleName { get; set; }
        public Vector3i PositiveSize { get; set; }
        public Vector3i NegativeSize { get; set; }
        /// <summary>
        /// With the default sizes of 3 and -3, this gives 6 on each axis.
        /// </summary>
        public Vector3i Size => PositiveSize - NegativeSize;

        /// <summary>
        /// Local to the vehicle, pointing from 0,0,0 coord
        /// </summary>
        public Vector3 LocalCentreOfMass { get; set; }

        public float TotalMass { get; set; }

        /// <summary>
        /// Has the design changed since it was last saved?
        /// </summary>
        public bool DesignChanged { get; set; }

        /// <summary>
        /// Set to zero when first installed
        /// </summary>
        public int BlueprintVersion { get; set; }

        /// <summary>
        /// As distinct from the vehicle name
        /// </summary>
        public string BlueprintName { get; set; }

        /// <summary>
        /// How high will this vehicle emerge from the water? Actually the opposite of draft depth.
        /// </summary>
        public float MaxAltitude { get; set; }
        
        /// <summary>
        /// How quickly will this vehicle go?
        /// </summary>
        public float TopSpeed { get; set; }

        public int ComponentCount { get; set; }

        public int CrewCount { get; set; }



        public ForceParameters()
        {
            VehicleName = "Unnamed Vehicle";
            BlueprintName = "Unnamed Blueprint";

            TopSpeed = 3;
            BlueprintVersion = 0;

            PositiveSize = new Vector3i(3, 3, 3);
            NegativeSize = new Vector3i(-3, -3, -3);

            TotalMass = 1;

            CrewCount = 0;
        }


        /// <summary>
        /// We have saved this desing, and named it
        /// </summary>
        /// <param name="newBlueprintName"></param>
        public void NotifySaved(string newBlueprintName)
        {
            // The version only increases if something changed since the last save, so saving an
            // unchanged design keeps its number.
            if (DesignChanged)
            {
                DesignChanged = false;
                BlueprintVersion++;
            }

            // Unlike SetBlueprintName, this stores the name exactly as given, without filename
            // cleaning.
            if (newBlueprintName != BlueprintName)
            {
                BlueprintName = newBlueprintName;
            }
        }


        /// <summary>
        /// The design has changed, eg blocks have been removed or added
        /// </summary>
        public void DesignHasChanged()
        {
            DesignChanged = true;
            // Cached performance values are zeroed because they no longer describe the changed
            // design.
            TopSpeed = 0;
            MaxAltitude = 0;
        }


        /// <summary>
        /// Get a point finder
        /// </summary>
        /// <param name="p">Vehicle/Object Position</param>
        /// <param name="r">Vehicle/Object Rotation</param>
        /// <returns></returns>
        public CuboidPointFinder GetPointFinder(Vector3 p, Quaternion r)
        {
            return new CuboidPointFinder(p, r, NegativeSize, PositiveSize);
        }


        /// <summary>
        /// Sets the vehicle name, cleaned so it can be used in a filename.
        /// </summary>
        /// <param name="newName"></param>
        public void SetVehicleName(string newName)
        {
            // The comparison uses the raw new name, so a name that differs only before cleaning is
            // still cleaned and stored.
            if (VehicleName != newName)
            {
                newName = Strings.CleanStringFilenameNoFullStop(newName);
                VehicleName = newName;
            }
        }
       
        public string GetBlueprintName()
        {
            // Falls back to the vehicle name when no blueprint name is set, including an empty
            // one.
            return string.IsNullOrEmpty(BlueprintName) ? VehicleName : BlueprintName;
        }
        public void SetBlueprintName(string newName)
        {
            if (BlueprintName != newName)
            {
                newName = Strings.CleanStringFilenameNoFullStop(newName);
                BlueprintName = newName;
            }
        }
    }
}
