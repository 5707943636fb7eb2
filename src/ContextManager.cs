/*
 * Keeps a stack of contexts and one cached view object per UIType, creating each view on demand
 * from UIContextViews under _canvas. Push pauses the top view and layers the new one above it, Pop
 * exits the top and resumes the next, and Replace exits every entry before showing one new
 * context. Because views are shared per type, pushing a type already on the stack reuses its
 * single object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ContextManager : PersistentSingleton<ContextManager>
{
    /// <summary>
    /// Prefabs are picked by uiType.Index, so their order must follow those indices.
    /// </summary>
    public GameObject[] UIContextViews;
    public Transform _canvas;
    private Stack<BaseContext> _contextStack = new Stack<BaseContext>();

    public Dictionary<UIType, GameObject> _UIDict = new Dictionary<UIType, GameObject>();

    public void Init()
    {
       
    }

    public void Start()
    {
		if (GameManager.Instance.OpenEditUI) 
        {
            return;
        }
    }
    protected GameObject GetSingleUI(UIType uiType)
    {
        // Destroyed Unity objects compare equal to null, so a stale entry is rebuilt rather than
        // returned.
        if (!_UIDict.ContainsKey(uiType) || _UIDict[uiType] == null)
        {
            var obj = GameObject.Instantiate(UIContextViews[uiType.Index]);
            obj.transform.SetParent(_canvas, false);
            obj.name = uiType.Name;
            _UIDict.AddOrReplace(uiType, obj);
            return obj;
        }
        else
        {
            return _UIDict[uiType];
        }
    }

    public void DestroySingleUI(UIType uiType)
    {
        if (!_UIDict.ContainsKey(uiType))
        {
            return;
        }

        // The object was already destroyed elsewhere, so only the key is dropped.
        if (_UIDict[uiType] == null)
        {
            _UIDict.Remove(uiType);
            return;
        }

        GameObject.Destroy(_UIDict[uiType]);
        _UIDict.Remove(uiType);
    }

    private ContextManager()
    {
    }

    public void Replace(BaseContext nextContext)
    {
        StartCoroutine(AnimateReplace(nextContext));
    }

    protected IEnumerator AnimateReplace(BaseContext nextContext)
    {
        float time = 0f;
        // Every entry gets OnExit, but time keeps only the value of the last one popped, which is
        // the bottom entry.
        while (_contextStack.Count > 0)
        {
            var oldContext = this._contextStack.Pop();
            var old = GetSingleUI(oldContext.ViewType).GetComponent<BaseView>();
            time = old.OnExit(oldContext);
        }

        if (time > 0f)
        {
            yield return new WaitForSeconds(time);
        }

        // A null context just empties the stack.
        if (nextContext != null)
        {
            this._contextStack.Push(nextContext);
            var next = GetSingleUI(nextContext.ViewType).GetComponent<BaseView>();
            next.OnEnter(nextContext);
        }
    }

    public void Push(BaseContext nextContext)
    {
        int index = 0;
        if (this._contextStack.Count != 0)
        {
            var top = this._contextStack.Peek();
            var topView = GetSingleUI(top.ViewType).GetComponent<BaseView>();
            topView.OnPause(top);
            // One above the paused view, so the new view draws over it; zero when the stack was
            // empty, which leaves sibling order as it is.
            index = topView.transform.GetSiblingIndex() + 1;
        }
        var next = GetSingleUI(nextContext.ViewType).GetComponent<BaseView>();
        this._contextStack.Push(nextContext);
        if (index != 0)
        {
            next.transform.SetSiblingIndex(index);
        }
        next.OnEnter(nextContext);
    }

    public void Pop()
    {
        if (this._contextStack.Count != 0)
        {
            var oldContext = this._contextStack.Peek();
            this._contextStack.Pop();
            var old = GetSingleUI(oldContext.ViewType).GetComponent<BaseView>();
           // The view is not destroyed and its returned time is ignored; DestroySingleUI is the
           // way to free it.
           old.OnExit(oldContext);
        }

        if (this._contextStack.Count != 0)
        {
            var nextContext = this._contextStack.Peek();
            var next = GetSingleUI(nextContext.ViewType).GetComponent<BaseView>();
            next.OnResume(nextContext);
        }
    }

    public BaseContext PeekOrNull()
    {
        if (this._contextStack.Count == 0)
        {
            return null;
        }

        return this._contextStack.Peek();
    }
}
