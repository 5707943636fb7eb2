/*
 * Builds level objects from the current map configuration. Each coroutine reads several
 * '='-separated string fields of CurMapconfig and cuts each one into fixed-size records: a name,
 * an x, a y, and sometimes extra fields. For every record it instantiates prefabs[index] at (x, y,
 * 0), names it, and parents it under parents[index]; the two arrays are indexed in step, and index
 * moves up by one for each field read. Most records also pass their point to SetBound. The three
 * coroutines cover indices 7–18, 19–27 and 28–37, and each one bumps the shared loadednum counter
 * once, at its very end.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 生成场景
/// </summary>
public partial class GenerateCell : MonoBehaviour
{
    /// <summary>
    /// Places hidden points, starts, hurt zones, saves, pushers and the other kinds mapped to
    /// prefab/parent slots 7 to 18, all in a single frame. It yields once, and only after loadednum
    /// has been incremented. Because the slot numbers come from the order of the blocks below,
    /// inserting or reordering a block shifts every later category onto the wrong prefab and
    /// parent.
    /// </summary>
    IEnumerator ShowMap2()
    {
        // With no config loaded the coroutine ends before loadednum++, so this pass is never
        // counted. Anything waiting for loadednum to reach a total will keep waiting.
        if (CurMapconfig == null)
        {
            yield break;
        }
        // Slot 7 is the first slot this coroutine uses; each later block reads index after an
        // index++ step.
        int index = 7;
        // RemoveEmptyEntries drops the empty strings left by doubled or trailing '='. For example,
        // "h1=1.5=2=3=" yields ["h1","1.5","2","3"], which is one record. An empty field yields no
        // records at all.
        string[] a = CurMapconfig.hidePos.Split(new []{'=' }, StringSplitOptions.RemoveEmptyEntries);
    
        // Hide records have four fields: name, x, y and a child count. The loop reads a[i + 3]
        // without a bounds guard, so the field count is expected to be a multiple of four.
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            // Parsed in the invariant culture, so a saved "1.5" reads the same on every locale.
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            // For "h1=1.5=2=3", n is 3, so three hidden children are stacked on the hide object at
            // (1.5, 2).
            int n = int.Parse(a[i + 3]);

            SetBound(x, y);
            // The object is created at the prefab's own position and moved afterwards. SetParent
            // keeps world position by default, so the world point (x, y) survives the reparenting.
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
		
            // Adds n child copies of prefabs[2] at the parent's own position with their renderers
            // and colliders turned off; n of 0 adds none.
            for (int j = 0; j < n; j++)
            {
                GameObject c = Instantiate(prefabs[2]);
                c.transform.position = new Vector3(x, y, 0);
                c.transform.SetParent(b.transform);
                c.GetComponent<SpriteRenderer>().enabled = false;
                c.GetComponent<CircleCollider2D>().enabled = false;
            }
            // The sprite changes only when at least one child was added. Hide records with n of 0
            // keep the prefab's default sprite.
            if (n > 0) b.GetComponent<SpriteRenderer>().sprite = hideSprite;
        }
		
        // Start records sit in slot 8. A record has three fields, or four when it carries the
        // optional flip flag.
        index++;
        a = CurMapconfig.startPos.Split(new char[]{ '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            // A record has a flag when the field after its y is true or false, so flagged and
            // unflagged records can be mixed.
            if (i + 3 < a.Length && bool.TryParse(a[i + 3], out _))
            {
                var flip = a[i + 3];
                var spriteRenderer = b.GetComponent<SpriteRenderer>();
                // bool.TryParse accepts "True" or "FALSE" in any casing, so those fields are
                // consumed as flags. Only the exact lowercase "true" sets flipX.
                if (flip == "true")
                {
                    spriteRenderer.flipX = true;
                }
                // The extra i++ skips past the consumed flag field before the loop adds 3. With
                // "s1=0=0=true=s2=1=1", the first record ends at i = 1 + 3 = 4, which is where
                // "s2" starts.
                i++;
            }
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }

        index++;
        // Hurt records, in slot 9, are plain three-field records.
        a = CurMapconfig.hurtPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }

        index++;
        // Save records, in slot 10, are three fields each. SetBound runs after naming here, which
        // does not change the object.
        a = CurMapconfig.savePos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }

        index++;
        // Push records, in slot 11, follow the same three-field pattern.
        a = CurMapconfig.pushPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }

        index++;
        // Records in slot 12 are three fields each, with no extra handling.
        a = CurMapconfig.bazz1Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }

        index++;
        // Slot 13 records are placed without a SetBound call, so their points are never passed to
        // it.
        a = CurMapconfig.woniuPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
            // In backedit mode every Rigidbody2D movement and rotation axis is frozen, so these
            // objects stay where they were placed.
            if (backedit)
                b.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }

        index++;
        a = CurMapconfig.dnsPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // masklist collects each distinct mask string seen in this call. It ensures hideList gets
        // only one list per distinct string, even when several Hide objects share it.
        var masklist = new List<string>();
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            // Records in slot 14 carry a fourth field, p: a '#'-separated list string that is used
            // only when the name contains "Hide".
            string p = a[i + 3];

            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);

            // A Hide object becomes a mask: it is tagged "MaskLayer", moved to layer 0 and drawn
            // at sorting order 100.
            if (name.Contains("Hide"))
            {
                b.tag = "MaskLayer";
                b.layer = 0;
                b.GetComponent<SpriteRenderer>().sortingOrder = 100;
                // Object.Destroy takes effect at the end of the frame, not immediately. The
                // MaskLogic added next is handed the raw list string p.
                UnityEngine.GameObject.Destroy(b.GetComponent<DragHelper>());
                b.AddComponent<MaskLogic>().SetListStr(p);

                if (!masklist.Contains(p))
                {
                    masklist.Add(p);
                    // For p = "a#b#c", datas is ["a","b","c"], and that list is appended to the
                    // shared hideList. When p is made only of '#' characters, datas is empty, so
                    // nothing is added, yet p stays in masklist.
                    var datas = p.Split(new []{'#'}, StringSplitOptions.RemoveEmptyEntries);
                    if (datas.Length > 0)
                    {
                        var list = new List<string>();
                        for (int j = 0; j < datas.Length; j++)
                        {
                            list.Add(datas[j]);
                        }
                        hideList.Add(list);
                    }
                }
            }
           
        }

        index++;
        // Records in slot 15 are three fields each.
        a = CurMapconfig.lsPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            // Names containing "LineMove" are skipped entirely: no object is created and SetBound
            // is not called. The record's three fields are still consumed.
            if (name.Contains("LineMove"))
                continue;

            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);

            // Hide entries here get the mask tag and sorting order and lose DragHelper. Unlike
            // slot 14, they keep their layer and get no MaskLogic.
            if (name.Contains("Hide"))
            {
                b.tag = "MaskLayer";
                b.GetComponent<SpriteRenderer>().sortingOrder = 100;
                UnityEngine.GameObject.Destroy(b.GetComponent<DragHelper>());
            }
        }

        index++;
        // Records in slot 16 are handled like slot 15: "LineMove" names are skipped and "Hide"
        // names are turned into masks.
        a = CurMapconfig.msPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            if (name.Contains("LineMove"))
                continue;
            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
            if (name.Contains("Hide"))
            {
                b.tag = "MaskLayer";
                b.GetComponent<SpriteRenderer>().sortingOrder = 100;
                UnityEngine.GameObject.Destroy(b.GetComponent<DragHelper>());
            }
        }

        index++;
        a = CurMapconfig.rsPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // officialRes is checked on every pass of the loop condition. When it is true, no slot 17
        // records are placed at all.
        for (int i = 0; i < a.Length && !Singleton<CacheHandler>.Instance().officialRes; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
            if (name.Contains("Hide"))
            {
                b.tag = "MaskLayer";
                b.GetComponent<SpriteRenderer>().sortingOrder = 100;
                UnityEngine.GameObject.Destroy(b.GetComponent<DragHelper>());
                // Slot 17 Hide objects also lose their BoxCollider2D, on top of the mask changes
                // shared with slots 15 and 16.
                UnityEngine.GameObject.Destroy(b.GetComponent<BoxCollider2D>());
            }
        }

        index++;
        a = CurMapconfig.centerPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Records in slot 18 have four fields. The fourth is a '#'-separated list of (name, x, y)
        // triples for child objects.
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            // A skipped "LineMove" record still consumes all four fields, its child list included.
            if (name.Contains("LineMove"))
                continue;
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);
			
            var subs = a[i + 3].Split(new char[] {'#'}, StringSplitOptions.RemoveEmptyEntries);
            // The j + 1 < subs.Length guard ends the loop once fewer than two sub-fields remain,
            // so a lone trailing name is ignored. A triple that has a name and an x but no y would
            // still reach subs[j + 2].
            for (int j = 0; j + 1 < subs.Length; j = j + 3)
            {
                string subName = subs[j];
                float subX = float.Parse(subs[j + 1], CultureInfo.InvariantCulture);
                float subY = float.Parse(subs[j + 2], CultureInfo.InvariantCulture);

                // A child whose name GoByName cannot resolve is skipped. Its point is then not
                // passed to SetBound.
                if (GoByName(subName) != null)
                {
                    GameObject cell = Instantiate(GoByName(subName));
                    cell.transform.position = new Vector3(subX, subY, 0);
                    cell.transform.SetParent(b.transform);
                    SetBound(subX, subY);
                    // Children created here are tagged "ExtCordChild", which sets them apart from
                    // the parent object.
                    cell.tag = "ExtCordChild";
				
                }
            }
        }
        // loadednum goes up before the single yield, so anyone counting loaded passes sees this
        // one as done as soon as the coroutine first suspends.
        loadednum++;
        yield return null;
    }

    /// <summary>
    /// Places objects into prefab/parent slots 19 to 27, in the same single-frame, yield-at-end
    /// manner as ShowMap2. Several of these blocks carry child lists, a rotation, or are gated by
    /// officialRes.
    /// </summary>
    IEnumerator ShowMap3()
    {
        if (CurMapconfig == null)
        {
            yield break;
        }
        // Slot 19 is the first slot here, so this block continues straight from where ShowMap2
        // ended.
        int index = 19;
        string[] a = CurMapconfig.clockPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }
		
        index++;
        a = CurMapconfig.kaiguan1Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Records in slot 20 have four fields. The i + 3 < a.Length guard silently drops a
        // trailing incomplete record.
        for (int i = 0; i + 3 < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
			
            // The fourth field holds '#'-separated (name, x, y) triples, one per child object.
            var subs = a[i + 3].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < subs.Length; j = j + 3)
            {
                string subName = subs[j];
                // The continue still advances j by 3, so a "template" entry must take up three
                // fields like any other entry.
                if(subName=="template")continue;
                float subX = float.Parse(subs[j + 1], CultureInfo.InvariantCulture);
                float subY = float.Parse(subs[j + 2], CultureInfo.InvariantCulture);

                // Children in this slot are made from prefabs[2], the same prefab ShowMap2 uses
                // for hidden children. They are parented to the record's object and named after
                // the sub-entry.
                GameObject cell = Instantiate(prefabs[2]);
                cell.transform.position = new Vector3(subX, subY, 0);
                SetBound(subX, subY);
                cell.transform.SetParent(b.transform);
                cell.name = subName;

            }
        }

        index++;
        a = CurMapconfig.chuansongdaiPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // The i + 2 guard drops a trailing record that has fewer than three fields.
        for (int i = 0; i + 2 < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }
		
        index++;
        a = CurMapconfig.guaiwu1Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Slots 22 to 24 are placed only while officialRes is false. This check is repeated on
        // every loop test.
        for (int i = 0; i < a.Length && !Singleton<CacheHandler>.Instance().officialRes; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }
        index++;
        a = CurMapconfig.guaiwu2Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length && !Singleton<CacheHandler>.Instance().officialRes; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }
        index++;
        a = CurMapconfig.guaiwu3Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length && !Singleton<CacheHandler>.Instance().officialRes; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }
        index++;
        a = CurMapconfig.guaiwu4Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Slot 25 is not gated by officialRes, so these records load in every mode.
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }
        index++;
        a = CurMapconfig.guaiwu5Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Records in slot 26 have four fields. The fourth is a rotation in degrees around the Z
        // axis; for example, "g=3=4=90" gives a quarter turn.
        for (int i = 0; i + 3 < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            float z = float.Parse(a[i + 3], CultureInfo.InvariantCulture);

            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
            // SetParent keeps world rotation by default, so the rotation applied after parenting
            // is the object's world rotation.
            b.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
        }
        index++;
        a = CurMapconfig.kaiguan2Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
            // Records in slot 27 carry (name, prefab name, x, y) quadruples for their children.
            // That makes the step 4 here, unlike the triples used in slot 20.
            var subs = a[i + 3].Split(new char[] {'#'}, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < subs.Length; j = j + 4)
            {
                string subName = subs[j];
                if(subName=="template")continue;
                string prefabName = subs[j+1];
                float subX = float.Parse(subs[j + 2], CultureInfo.InvariantCulture);
                float subY = float.Parse(subs[j + 3], CultureInfo.InvariantCulture);
				
                // The child's prefab is chosen per entry by name. Entries whose name GoByName
                // cannot resolve are skipped without calling SetBound.
                if (GoByName(prefabName) != null)
                {
                    GameObject cell = Instantiate(GoByName(prefabName));
                    cell.transform.position = new Vector3(subX, subY, 0);
                    cell.transform.SetParent(b.transform);
                    cell.name = subName;
                    SetBound(subX, subY);
                }
            }
        }
        // This is the second increment of loadednum across the three coroutines. ShowMap3 adds
        // exactly one.
        loadednum++;
        yield return null;
    }

    /// <summary>
    /// Places objects into prefab/parent slots 28 to 37. It covers a water block whose prefab
    /// depends on a status field and edit mode, rotated and child-bearing records, and an NPC block
    /// loaded only on two map names. Like the others, it finishes by incrementing loadednum and
    /// then yields once.
    /// </summary>
    IEnumerator ShowMap4()
    {
        if (CurMapconfig == null)
        {
            yield break;
        }

        // Slot 28 follows right after ShowMap3's last slot, 27.
        int index = 28;
        string[] a = CurMapconfig.kaiguan3Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i + 3 < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            string status = a[i + 3];
            
            // isedit starts true whenever the game manager reports either of its edit-mode flags.
            var isedit = PersistentSingleton<GameManager>.Instance.InEditNew || PersistentSingleton<GameManager>.Instance.OpenEditUI;
            if(status!="1") isedit = true;//設置中直接用動態的水
            // Status "1" outside edit mode uses dnwater. Status "1" in edit mode uses prefabs[28]
            // and is frozen just below. Any other status uses prefabs[28] left animated.
            GameObject b = Instantiate(isedit ? prefabs[index] : dnwater);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);

            // Turning off SpriteAnim and setting the water sprite shows a still image in place of
            // the animation.
            if (status == "1" && isedit)
            {
                b.GetComponent<SpriteAnim>().enabled = false;
                b.GetComponent<SpriteRenderer>().sprite = water;
            }
        }

        index++;
        // Records in slot 29 are three fields each. The same prefab is reused for the children in
        // slot 32.
        a = CurMapconfig.cubehPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }

        index++;
        a = CurMapconfig.guaiwu6Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);
        }

        index++;
        a = CurMapconfig.floatupPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Records in slot 31 have four fields, the last being a Z rotation in degrees. Here the
        // rotation is applied before parenting, which ends in the same world pose.
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            float z = float.Parse(a[i + 3], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
            b.transform.SetParent(parents[index]);
        }

        index++;
        a = CurMapconfig.kaiguan4Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.SetParent(parents[index]);
            // Child entries are (name, x, y) triples. "template" entries are skipped but still
            // take up three fields.
            var subs = a[i + 3].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < subs.Length; j = j + 3)
            {
                string subName = subs[j];
                if(subName=="template")continue;
                float subX = float.Parse(subs[j + 1], CultureInfo.InvariantCulture);
                float subY = float.Parse(subs[j + 2], CultureInfo.InvariantCulture);
                SetBound(subX, subY);
                // Children are made from prefabs[29], the same prefab used for the slot 29
                // records, rather than from this slot's own prefab.
                GameObject cell = Instantiate(prefabs[29]);
                cell.transform.position = new Vector3(subX, subY, 0);
                cell.transform.SetParent(b.transform);
                cell.name = subName;
            }
        }

        index++;
        a = CurMapconfig.cubeePos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }

        index++;
        a = CurMapconfig.cubefPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Records in slot 34 carry a fourth rotation field, which is applied as in slot 31.
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            float z = float.Parse(a[i + 3], CultureInfo.InvariantCulture);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            SetBound(x, y);
            b.name = name;
            b.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
            b.transform.SetParent(parents[index]);
        }
        index++;
        a = CurMapconfig.qiaoqiaoPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < a.Length; i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            // As in the other blocks that check for "LineMove", such names are skipped without
            // placing an object.
            if (name.Contains("LineMove"))
                continue;
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }

        index++;
        a = CurMapconfig.ballPos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // Records in slot 36 have four fields. The fourth must parse as an integer, or int.Parse
        // throws.
        for (int i = 0; i < a.Length; i = i + 4)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
            int d = int.Parse(a[i + 3]);
			
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            b.name = name;
            SetBound(x, y);
            b.transform.SetParent(parents[index]);
        }
        index++;

        // npcIndexRef numbers the NPCs in file order, starting at 1, and is passed to SetTalkId.
        // The first NPC gets talk id 1, the next 2, and so on.
        var npcIndexRef = 1;
        a = CurMapconfig.guaiwu7Pos.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        // NPCs in slot 37 are placed only when npcMapName is "help" or "1_1". On any other map the
        // loop body never runs.
        for (int i = 0; i < a.Length && (npcMapName == "help" || npcMapName == "1_1"); i = i + 3)
        {
            string name = a[i];
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);
			
            GameObject npc = Instantiate(prefabs[index]);
            npc.transform.position = new Vector3(x, y, 0);
            // firstNpcPos is written only while it still equals Vector3.zero. If the first NPC
            // stands at the origin, the next NPC overwrites it.
            if (firstNpcPos == Vector3.zero) firstNpcPos = npc.transform.position;
            npc.name = name;
            npc.transform.SetParent(parents[index]);
            npc.GetComponent<MasterLogic>().SetTalkId(npcIndexRef);
            // Only NPCs numbered 2 to 4 get a companion from effs[1] to effs[3]. For example, the
            // third NPC at (5, 1) gets "Bro3" from effs[2], placed at (7, 1).
            if (npcIndexRef > 1&&npcIndexRef<5)
            {
                GameObject bro = Instantiate(effs[npcIndexRef - 1]);
                bro.name = "Bro" + npcIndexRef;
                bro.transform.SetParent(parents[index]);
                bro.transform.position = new Vector3(x + 2, y, 0);
                // An x scale of -1 mirrors the companion horizontally. Setting "Grounded" on its
                // Animator starts it in the grounded state.
                bro.transform.localScale = new Vector3(-1, 1, 1);
                bro.GetComponent<Animator>().SetBool("Grounded", true);
                AgentTools.DebugLogTime("正在创建" + bro.name);
            }
            npcIndexRef++;
        }
        // This is ShowMap4's single increment. A caller that waits for all three coroutines
        // expects loadednum to have grown by three.
        loadednum++;
        yield return null;
    }
}
