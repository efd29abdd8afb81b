/*
 * Holds small static helpers: a near-zero test for floats and an in-place quicksort of an int
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Utils
{
    /// <summary>
    /// Treats values within ±0.01, both ends included, as zero. So 0.01 counts and 0.011 does not.
    /// </summary>
    public static bool IsZero(float val)
    {
        if (val >= -0.01 && val <= 0.01)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sorts list[low..high] in place in ascending order, with both ends included, so a whole list
    /// is sorted with (list, 0, Count-1). The pivot is list[low]. Example: for [3,1,4,2], the scan
    /// swaps 4 and 2 to give [3,1,2,4], then the pointers cross at j=2, and the pivot swap gives
    /// [2,1,3,4] before recursing on (0,1) and (3,3).
    /// </summary>
    public static void QuickSort(List<int> list, int low, int high)
    {
        if (high <= low)
        {
            return;
        }

        int i = low;
        // j starts one past high because the inner loop decrements before it reads.
        int j = high + 1;
        int key = list[low];

        while (true)
        {
            while (list[++i] < key)
            {
                if (i == high)
                    break;
            }

            while (list[--j] > key)
            {
                if (j == low)
                    break;
            }

            if (i >= j)
                break;

            int t = list[i];
            list[i] = list[j];
            list[j] = t;
        }

        // j ends on the last element that is not greater than the pivot, so swapping it with the
        // pivot puts the pivot in its final place.
        int l = list[low];
        list[low] = list[j];
        list[j] = l;

        QuickSort(list, low, j - 1);
        QuickSort(list, j + 1, high);
    }
}
