/*
 * Lays out the VIP privilege comparison grid from a map of tier name to lists of VipPrivilegeInfo.
 * Assigning datas clones the map, sorts the tiers by name and gives each tier one column of cells.
 * The first tier also adds a column of row names and icons and a column of dashes. Every cell is
 * an instantiated label, check sprite or icon parented under this object. Rows advance 180 units
 * in thHeight, and its final value sets the background height. VipPanelControl.show assigns datas
 * after building the lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object ;

public class VipTable : MonoBehaviour
{
    public GameObject tableBg;
    /// <summary>
    /// The datas setter overwrites this and uses it as the running row offset.
    /// </summary>
    public int thHeight = 0;
    public int cellHeight = 0;
    /// <summary>
    /// A shallow copy of the assigned map.
    /// </summary>
    private Hashtable data;
    private int rownum;
    private int colnum;
    public GameObject vLine;
    public GameObject hLine;
    public GameObject cellLabel;
    public GameObject ICONObj;
    public GameObject vipOnchange;
    private float width;
    private float cellWidth;
    private float totalHeight; 
    private float stx;
    private string[] keys;
    
    public Hashtable datas
    {
        set
        {
            data = value.Clone() as Hashtable;
            stx = tableBg.transform.localPosition.x;
            rownum = data.Count;
            // 0 when every tier list is empty.
            colnum = toGetColumn(data);
            width = tableBg.transform.localScale.x -6f;
            cellWidth = width / colnum;
            totalHeight = thHeight + cellHeight * rownum;
            // A provisional height, replaced at the end once the rows have been placed.
            tableBg.transform.localScale = new Vector3(tableBg.transform.localScale.x, totalHeight, 1f);
            // Sized for the two extra columns the first tier adds: each tier name is stored at its
            // column index, so with four tiers the last one lands at index 5.
            keys = new string[rownum + 2];
            int _count = 0;
            
            if (data != null)
            {
                bool first = true;
                float firstColX = -353.5f;
                float colStep = 156.7f;
                ArrayList tiers = new ArrayList(data.Keys);
                // Sorted by name, so vip1 comes first and receives the name and dash columns.
                tiers.Sort();
                foreach (object tier in tiers)
                {
                    ArrayList tempArr = (ArrayList)data[tier];
                    keys[_count] = tier.ToString();
                    // Each column restarts at 207; a row's y is -thHeight/2 with integer division,
                    // so rows sit at -103, -193, -283, 90 apart.
                    thHeight = 207;
                    // The first tier by name (vip1) also fills column 0 with row names and icons and
                    // column 1 with dashes, before its own values go in column 2. Column x is
                    // -353.5 + _count*156.7, so column 2 is at -40.1.
                    if(first)
                    {
                        first = false;
                        for (int k=0; k<tempArr.Count; k++)
                        {
                            VipPrivilegeInfo tempInfo = (VipPrivilegeInfo)tempArr[k];
                            if(tempInfo.icon != string.Empty)
                            {
                                UITexture tempTexture = getICON();
								tempTexture.GetComponent<LoadTexture>().loadURL = Configs.CdnServer+"/gift/" + tempInfo.icon + ".png";
                                // Icons sit at x -454, left of the name column, on the same row as
                                // their name.
                                tempTexture.transform.localPosition = new Vector3(-454f, -thHeight/2, 0f);

                            }
                                UILabel firstCols = getCell();
                                firstCols.lineWidth = 110;
                                firstCols.text = tempInfo.name;
                                firstCols.transform.localPosition = new Vector3(firstColX, -thHeight/2, 0f);  
                                thHeight +=  180;
                        }
                        _count++;
                        thHeight = 207;
                        for (int i=0; i<tempArr.Count; i++)
                        {
                            UILabel everyCols = getCell();
                            everyCols.text = "------";
                            everyCols.transform.localPosition = new Vector3(firstColX + _count*colStep, -thHeight/2, -1f);
                            thHeight +=  180;
                        }
                        _count++;
                     }
                    thHeight = 207;
                    for(int i=0; i<tempArr.Count; i++)
                    {
                        VipPrivilegeInfo temp = (VipPrivilegeInfo)tempArr[i];
                        // A privilege of "True" becomes a check sprite, "False" becomes dashes,
                        // and anything else shows its own text.
                        if(temp.privilege.Equals("True"))
                        {
                           GameObject okImg = getSprite();
                           okImg.transform.localPosition = new Vector3(firstColX + _count*colStep, -thHeight/2, -1f);
                        }
                        else if(temp.privilege.Equals("False"))
                        {
                            UILabel everyCols = getCell();
                            everyCols.text = "------";
                            everyCols.transform.localPosition = new Vector3(firstColX + _count*colStep, -thHeight/2, -1f);
                        }else
                        {
                            UILabel everyCols = getCell();
                            everyCols.text = temp.privilege.ToString();
                            everyCols.transform.localPosition = new Vector3(firstColX + _count*colStep, -thHeight/2, -1f);
                        }
                        thHeight +=  180;
                    }
                    _count++;
                }
                // thHeight now equals 207 plus 180 per row of the last tier, and half of it
                // becomes the background height; four rows give 927, then 463.
                float thHeight_abs = Mathf.Abs(-thHeight/2);
                Vector3 vecBig = tableBg.transform.localScale;
                vecBig.y = thHeight_abs;
                tableBg.transform.localScale = vecBig;
            }
        }
    }

    private IEnumerator creatListBody()
    { 
        for (int i = 0; i < rownum; i++)
        {
            yield return null;
            for (int j = 0; j < colnum; j++)
            {
                UILabel cell = getCell();  
                cell.transform.localPosition = new Vector3(stx + cellWidth * j + cellWidth / 2, -thHeight - cellHeight * i - cellHeight / 2, 0); 
                    cell.text = NumberUtil.formatLongNumber((data[i] as Hashtable)[keys[j]].ToString(),6);
            }
            if (i >= 1)
            {
                GameObject go = getCellLine(hLine);
                go.transform.localScale = new Vector3(width, 4, 1);
                go.transform.localPosition = new Vector3(stx + 3, -thHeight - cellHeight * i, 0);
            }
        }
    }

    private GameObject getCellLine(GameObject prefab)
    {
        GameObject line = Instantiate(prefab) as GameObject;
        line.transform.parent = transform;
        return line;
    }

    /// <summary>
    /// Returns the length of the first non-empty list found in the map's enumeration order.
    /// </summary>
    private int toGetColumn(Hashtable table)
    {
        int length = 0;
        foreach (DictionaryEntry entry in table)
        {
            if (((ArrayList)entry.Value).Count != 0 )
            {
                length = ((ArrayList)entry.Value).Count;
                break;
            }
        }
        return length;
    }

    private UILabel getCell()
    {
        // Each cell is a copy of cellLabel parented to this table and made pixel perfect.
        UILabel cell = (Instantiate(cellLabel) as GameObject).GetComponent<UILabel>();
        cell.transform.parent = transform;
        cell.MakePixelPerfect();
        return cell;
    }

    private UITexture getICON()
    {
        UITexture tempTexture = (Instantiate(ICONObj) as GameObject).GetComponent<UITexture>();
        tempTexture.transform.parent = transform;
        tempTexture.transform.localScale = new Vector3(64,64,1);
        return tempTexture;
    }


    private GameObject getSprite()
    {
        // The check mark is placed under this table through FPanelHelper.toInitPrefab, made pixel
        // perfect, then scaled to 40 by 32.
        UISprite onchange = FPanelHelper.toInitPrefab(vipOnchange, transform).GetComponent<UISprite>();
        onchange.MakePixelPerfect();
        onchange.transform.localScale = new Vector3(40, 32, 1);
        return onchange.gameObject;
    }
    
    void Start()
    {

    }

    void Update()
    {

    }
}
