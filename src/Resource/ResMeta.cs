/*
 * Each constructed ResMeta registers itself in a static list, and its list position becomes its
 * ID, so instances can be fetched by index and compare equal by ID.
 */
using System;
using System.Collections.Generic;

namespace ZenmeRa.Resource
{
    public class ResMeta
    {
        public readonly int ID;

        public ResMeta()
        {
            // The count is read before adding, so the first instance gets 0 and the second gets 1,
            // which keeps each ID equal to its index.
            ID = sID.Count;
            sID.Add(this);
        }

        private static List<ResMeta> sID = new List<ResMeta>();
        public static ResMeta GetResID(int index)
        {
            // Any index outside 0 to Count-1 throws ArgumentOutOfRangeException.
            return sID[index];
        }
        public virtual string Path
        {
            get
            {
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            ResMeta rm = obj as ResMeta;
            return rm != null && rm.ID == this.ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public static bool operator ==(ResMeta rm1, ResMeta rm2)
        {
            // Two nulls are equal, and a single null yields false without reading ID.
            return Object.ReferenceEquals(rm1, rm2)
                || !Object.ReferenceEquals(rm1, null)
                && !Object.ReferenceEquals(rm2, null)
                && rm1.ID == rm2.ID;
        }
        public static bool operator !=(ResMeta rm1, ResMeta rm2)
        {
            return !(rm1 == rm2);
        }
    }
}
