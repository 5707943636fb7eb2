/*
 * Makes a clickable handle that lengthens a block assembly, the tank, by one cell toward the
 * handle's side. Awake finds the tank in the handle's parent chain, chosen by the center prefab's
 * name, and records which side of it the handle sits on. Each click recounts the tank's children
 * per side and parses two integers from the tank's name. It then clones center into the next slot,
 * moves the handle or its parent block outward, and resizes the tank's BoxCollider2D to the new
 * counts. Handles tagged HuaLun only forward the click to HuaLunAdjuster.
 */
using UnityEngine;
using System.Collections;

public class Stretch : MonoBehaviour
{
    public GameObject center;
    private bool right;
    private Transform tank;
    private int rightNum;
    private int leftNum;

    // Use this for initialization
    void Awake()
    {
        // HuaLun handles leave tank null, so a click on them only calls AdjustLength.
        if (transform.tag == "HuaLun")
            return;
        if (center.name == "cross")
        {
            tank = transform.parent;
        }
        else if (center.name == "sheng")
        {
            tank = transform.parent;
        }
        else
        {
            tank = transform.parent.parent;
        }
        // The side is fixed here; a handle exactly at the tank's x counts as left.
        if (transform.position.x > tank.position.x)
            right = true;
        else
            right = false;
    }
    void UpdateNum()
    {
        if (tank == null)
            return;
        rightNum = 0;
        leftNum = 0;
        // Children exactly at the tank's x count as right. For the sheng layout, names containing
        // stre and the a and b end markers are left out of the counts.
        for (int i = 0; i < tank.childCount; i++)
        {
            if (center.name == "sheng" && (tank.GetChild(i).name.Contains("stre") || tank.GetChild(i).name == "a" || tank.GetChild(i).name == "b"))
            {
                continue;
            }
            if (tank.GetChild(i).position.x < tank.position.x)
            {
                leftNum++;
            }
            else
            {
                rightNum++;
            }
        }
    }

    IEnumerator OnMouseDown()
    {
        CacheHandler.Instance().swallowInput = true;
        if (transform.tag == "HuaLun")
        {
            transform.parent.GetComponent<HuaLunAdjuster>().AdjustLength(transform.name == "stretch_r");
        }
        if (tank != null)
        {
            UpdateNum();

            // Whole cells between the handle's block and the tank centre; the cast truncates toward
            // zero.
            int cellsBetween = (int)Mathf.Abs(transform.parent.position.x - tank.position.x) - 1;
            var name = tank.name;
            // The LineMove prefix is 8 characters, so e.g. LineMove3_5 leaves 3_5, which gives
            // tankChang 3 and tankKuan 5. A name without two numeric parts makes the parse or the
            // index throw.
            if (name.Contains("LineMove"))
                name = name.Substring(8);
            var texts = name.Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            var tankChang = int.Parse(texts[0]);
            var tankKuan = int.Parse(texts[1]);
            if (center.name == "cross")//十字移动块
            {
                var sideCount = right ? rightNum : leftNum;
                // Shifts tankChang by the side count; e.g. LineMove3_5 with 2 on the right gives
                // LineMove5_5.
                var cellName = "LineMove" + (tankChang + sideCount * (right ? 1 : -1)) + "_" + tankKuan;

                var existing = GameObject.Find(cellName);
                // Builds the cell when that name is free or is held only by a MidLine or Line
                // object.
                if (existing == null || existing.CompareTag("MidLine") || existing.CompareTag("Line"))
                {
                    var cell = Instantiate(center);
                    cell.transform.SetParent(tank);
                    cell.name = cellName;
                    cell.transform.position = tank.position + Vector3.right * sideCount * (right ? 1 : -1);
                    // The clone's own collider is turned off, and the tank's collider is resized
                    // to span the cells.
                    cell.GetComponent<BoxCollider2D>().enabled = false;
                    transform.position = transform.position + Vector3.right * (right ? 1 : -1);
                    // The width comes from the counts before this cell is added, and the offset
                    // from the updated counts; e.g. 3 right and 1 left give an x offset of 1.
                    tank.GetComponent<BoxCollider2D>().size = new Vector2(leftNum + rightNum, 0.63f);
                    rightNum = right ? rightNum + 1 : rightNum;
                    leftNum = right ? leftNum : leftNum + 1;
                    tank.GetComponent<BoxCollider2D>().offset = new Vector3(rightNum / 2f - leftNum / 2f, 0.183f);
                }
            }
            else if (center.name == "sheng")//电梯移动块
            {
                var sideCount = right ? rightNum : leftNum;
                // The bracketed ints are added before the string is joined, so tankChang 3 with 2
                // cells on the right names the cell 6_5.
                var cellName = (tankChang) + ((sideCount + 1) * (right ? 1 : -1)) + "_" + tankKuan;
                if (GameObject.Find(cellName) == null)
                {
                    var cell = Instantiate(center);
                    cell.transform.SetParent(tank);
                    cell.name = cellName;
                    cell.transform.position = tank.position + Vector3.right * (sideCount + 1) * (right ? 1 : -1);
                    // The b marker (right) or the a marker (left) moves one unit outward, so it
                    // stays at the end.
                    tank.Find(right ? "b" : "a").position = tank.Find(right ? "b" : "a").position + Vector3.right * (right ? 1 : -1);
                    transform.position = transform.position + Vector3.right * (right ? 1 : -1);
                    rightNum = right ? rightNum + 1 : rightNum;
                    leftNum = right ? leftNum : leftNum + 1;
                    tank.GetComponent<BoxCollider2D>().size = new Vector2(leftNum + rightNum + 1, 0.14f);
                    tank.GetComponent<BoxCollider2D>().offset = new Vector3(rightNum / 2f - leftNum / 2f, 0);
                }
            }
            else if (center != null)//其他
            {
                // Checks the slot beyond the handle's block. E.g. tank at x 0, block at x 3,
                // tankChang 4, right side: cellsBetween is 2, the new cell goes to x 3 as 7_5, and
                // the block moves to x 4 and is renamed 8_5.
                if (GameObject.Find((tankChang) + ((cellsBetween + 2) * (right ? 1 : -1)) + "_" + tankKuan) == null)
                {
                    var cell = Instantiate(center);
                    cell.transform.SetParent(tank);
                    cell.transform.position = tank.position + Vector3.right * (cellsBetween + 1) * (right ? 1 : -1);
                    transform.parent.position += Vector3.right * (right ? 1 : -1);
                    transform.parent.name = (tankChang) + ((cellsBetween + 2) * (right ? 1 : -1)) + "_" + tankKuan;
                    cell.name = (tankChang) + ((cellsBetween + 1) * (right ? 1 : -1)) + "_" + tankKuan;
                    CacheHandler.Instance().swallowInput = true;
                    if (right)
                    {
                        rightNum++;
                    }
                    else
                    {
                        leftNum++;
                    }
                    // The offset moves the collider centre half a unit per extra cell toward the
                    // longer side.
                    tank.GetComponent<BoxCollider2D>().size = new Vector2(leftNum + rightNum + 1, 1f);
                    tank.GetComponent<BoxCollider2D>().offset = new Vector3(rightNum / 2f - leftNum / 2f, 0);
                }
            }
        }
        // The coroutine ends after the next physics step.
        yield return new WaitForFixedUpdate();
    }
}
