/*
 * Serializable set of star field options that Unity can store and edit on a component; the
 * defaults give 1000 stars at distance 1000.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.SpaceBox
{
    [Serializable]
    public class StarFieldSettings
    {
        public Material material;

        public float horizonWeight;

        public bool enabled = true;

        public float spread = 20f;

        public float distance = 1000f;

        public int count = 1000;

        public float size = 100f;

        public float brightness = 0.2f;
    }
}
