/*
 * Orders secondary video streams by RelativeStart, ascending, through a shared stateless instance.
 */
using System.Collections.Generic;

namespace Talmevel.Media.Composition.Comparers
{
    public class RelativeStartComparer : IComparer<SecondaryVideoStream>
    {
        public static readonly RelativeStartComparer Instance = new RelativeStartComparer();

        public int Compare(SecondaryVideoStream x, SecondaryVideoStream y)
        {
            // Null streams sort before all non-null ones and two nulls compare equal, so a sorted
            // list starts with its nulls.
            if (x == null && y == null)
            {
                return 0;
            }
            else if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }
            else
            {
                // Equal RelativeStart values give 0, leaving their relative order up to the
                // sorting routine.
                if (x.RelativeStart < y.RelativeStart)
                {
                    return -1;
                }
                else if (x.RelativeStart > y.RelativeStart)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
