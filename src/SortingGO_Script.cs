using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class SortingGO_Script : MonoBehaviour
{
    public SortingGO_Script()
    {
    }

    public static GameObject[] SortArray(GameObject[] arrToSort)
    {
        GameObject[] arrayToSort = arrToSort;
        for (int i = 0; i < arrayToSort.Length; i++)
        {
            for (int j = i + 1; j < arrayToSort.Length; j++)
                if (Int32.Parse(Convert.ToString(arrayToSort[i].gameObject.name)) > Int32.Parse(Convert.ToString(arrayToSort[j].gameObject.name)))
                {
                    GameObject temp = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = temp;
                }
        }

        return arrayToSort;
    }

    public virtual void Main()
    {
    }
}
