/*
 * Holds a category id, slot transforms, a name label and an empty list of item views; Init does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameItemCategoryView : MonoBehaviour
{
    [SerializeField]
    private ItemCategoryId m_CategoryId;

    [SerializeField]
    private Transform[] m_ItemTrans;

    [SerializeField]
    private Text m_CategoryName;

    private List<GameItemView> m_ItemViews = new List<GameItemView>();

    public void Init()
    {

    }
}
