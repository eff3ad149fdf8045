/*
 * Builds vertical lists of rows inside a ScrollRect by cloning a template row, placing each clone
 * one row height below the previous one and resizing the content to fit. CreateRows builds a whole
 * list at once, and CreateRowsIfNotExist grows a cached list only as far as a requested index.
 * Both place their clones through CreateRow. SetRowsActive shows or hides an existing list without
 * destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    
    public class RowItem :MonoBehaviour
    {
        
        public Image BackGround;
    }

    public static class RowHelper
    {

        public static List<T> CreateRows<T>(T rowObject, int totalRows, ScrollRect scrollRect, Color[] rowBackGroundColors = null,bool setActive = true) where T : RowItem
        {
            List<T> tempList = new List<T>();

            // Row height comes from the template's rect, so every row is laid out with that same
            // height.
            float offset = rowObject.GetComponent<RectTransform>().rect.height;
            scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, offset * totalRows);
            for (int i = 0; i < totalRows; i++)
            {
                T rowItem = CreateRow<T>(rowObject, offset, i, scrollRect, rowBackGroundColors);
                rowItem.gameObject.SetActive(setActive);
                tempList.Add(rowItem);
            }
            return tempList;
        }

        public static T CreateRowsIfNotExist<T>(T rowObject, ref List<T> rowlist, int index, ScrollRect scrollRect, Color[] rowBackGroundColors = null) where T : RowItem
        {
            if( rowlist == null)
                rowlist = new List<T>();

            // An existing row is reused and re-activated, and the content size is left unchanged
            // on this path.
            if (index < rowlist.Count)
            {
                T item = rowlist[index];
                item.gameObject.SetActive(true);
                return rowlist[index];
            }
            else
            {

                float offset = rowObject.GetComponent<RectTransform>().rect.height;

                // Content height covers rows 0 to index; e.g. a row height of 50 and an index of 4
                // give 250.
                scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, offset * (index + 1));

                // Every missing row up to the index is created, so the list stays dense; asking
                // for index 5 on a list of 2 adds rows 2 to 5.
                for (int i = rowlist.Count; i < index + 1; i++)
                {
                    T rowItem = CreateRow<T>(rowObject, offset, i, scrollRect, rowBackGroundColors);
                    rowlist.Add(rowItem);
                }

                return rowlist[index];
            } 

        }

        public static T CreateRow<T>(T rowObject, float offset, int index, ScrollRect scrollRect, Color[] rowBackGroundColors) where T : RowItem
        {
            T item = UnityEngine.Object.Instantiate(rowObject);

            item.transform.SetParent(scrollRect.content);

            // Each row sits half a row below the top of its slot; e.g. with a height of 40, row 0
            // is at y -20 and row 2 at -100.
            item.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -offset * index - offset / 2);
            item.transform.localScale = Vector3.one;

            // Colors cycle by index; with two colors, even rows take the first and odd rows the
            // second.
            if (item.BackGround != null && rowBackGroundColors != null && rowBackGroundColors.Length > 0)
                item.BackGround.color = rowBackGroundColors[index % rowBackGroundColors.Length];

            return item;
        }

        public static void SetRowsActive<T>(List<T> rowlist, bool value) where T : RowItem
        {
            if (rowlist == null)
                return;

            foreach (T row in rowlist)
            {
                if (row != null)
                    row.gameObject.SetActive(value);
            }
        }

    }

}
