/*
 * Sorts GameObjects in place, smallest first, by the integer in each one's name, and returns the
 * same array.
 */
using UnityEngine;
using System;

[Serializable]
public class SortingGO_Script : MonoBehaviour
{
    public static GameObject[] SortArray(GameObject[] arrayToSort)
    {
        for (int i = 0; i < arrayToSort.Length; i++)
        {
            // Each pass leaves the smallest remaining number at index i; a name that is not an
            // integer makes Int32.Parse throw.
            for (int j = i + 1; j < arrayToSort.Length; j++)
                if (Int32.Parse(arrayToSort[i].name) > Int32.Parse(arrayToSort[j].name))
                {
                    GameObject temp = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = temp;
                }
        }

        return arrayToSort;
    }
}
