/*
 * Supplies IComparer instances that order camera list items by their dotted IP strings, comparing
 * each dot-separated part as a number rather than as text. Get picks the ascending or descending
 * class from a ListSortDirection; each class's object overload unwraps CheckedListIxdalinCamera
 * items and passes their IP strings to its string overload.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace PridaDex.View.Comparer
{
    public static class IPComparer
    {
        public static IComparer Get(ListSortDirection direction)
        {
            if (direction == ListSortDirection.Ascending)
                return new IPComparerAscending();
            else
                return new IPComparerDescending();
        }

        public class IPComparerAscending : IComparer
        {
            public int Compare(object a, object b)
            {
                HelpersViews.CheckedListIxdalinCamera cameraA = a as HelpersViews.CheckedListIxdalinCamera;
                HelpersViews.CheckedListIxdalinCamera cameraB = b as HelpersViews.CheckedListIxdalinCamera;
                // Any pair where either item is not a CheckedListIxdalinCamera, or is null, is
                // reported as equal (0).
                if ((cameraA != null) && (cameraB != null))
                    return this.Compare(cameraA.IP, cameraB.IP);
                else
                    return 0;
            }

            public int Compare(string x, string y)
            {
                string[] part1 = x.Split('.');
                string[] part2 = y.Split('.');
                for (int i = 0; i < part1.Length; i++)
                {
                    byte ip1 = Convert.ToByte(part1[i]);
                    byte ip2 = Convert.ToByte(part2[i]);
                    if (ip1 > ip2)
                    {
                        return 1;
                    }
                    else if (ip1 < ip2)
                    {
                        return -1;
                    }
                }

                // Reached only when every part of x matches the part of y at the same position.
                return 0;
            }

            public static IComparer SortIPAscending()
            {
                return new IPComparerAscending();
            }
        }

        public class IPComparerDescending : IComparer
        {
            public int Compare(object a, object b)
            {
                HelpersViews.CheckedListIxdalinCamera cameraA = a as HelpersViews.CheckedListIxdalinCamera;
                HelpersViews.CheckedListIxdalinCamera cameraB = b as HelpersViews.CheckedListIxdalinCamera;
                if ((cameraA != null) && (cameraB != null))
                    return this.Compare(cameraA.IP, cameraB.IP);
                else
                    return 0;
            }

            public int Compare(string x, string y)
            {
                string[] part1 = x.Split('.');
                string[] part2 = y.Split('.');
                for (int i = 0; i < part1.Length; i++)
                {
                    byte ip1 = Convert.ToByte(part1[i]);
                    byte ip2 = Convert.ToByte(part2[i]);
                    // The signs are reversed from the ascending comparer, so larger addresses sort
                    // first.
                    if (ip1 < ip2)
                    {
                        return 1;
                    }
                    else if (ip1 > ip2)
                    {
                        return -1;
                    }
                }
                return 0;
            }

            public static IComparer SortIPDescending()
            {
                return new IPComparerDescending();
            }
        }
    }
}
