/*
 * Creates UI windows by loading the prefab for an ID_Window and instantiating it without a parent.
 * The callback overloads subscribe the given action to the window's OnCompleteWork.
 */
using System;
using UnityEngine;

public static class UIFactory 
{
    public static T1 MakeWindow<T1>(ID_Window windowType) where T1 : UIWindow
    {
        GameObject newObject = MakeWindow(windowType);
        UIWindow uiWindow = newObject.GetComponent<UIWindow>();

        // The as-cast yields null rather than throwing when the window's UIWindow component is not
        // a T1.
        return uiWindow as T1;
    }

    public static T1 MakeWindow<T1>(ID_Window windowType, Action callBack) where T1 : UIWindow
    {
        var newWindow = MakeWindow<T1>(windowType);
        newWindow.OnCompleteWork += callBack;
        return newWindow;
    }

    public static GameObject MakeWindow(ID_Window windowType)
    {
        GameObject prefabUIWindow = ResourcesLoader.instance.LoadUIPrefabByType(windowType);
        GameObject newObject = UnityEngine.Object.Instantiate(prefabUIWindow);

        return newObject;
    }

    public static GameObject MakeWindow(ID_Window windowType, Action callBack)
    {
        GameObject prefabUIWindow = ResourcesLoader.instance.LoadUIPrefabByType(windowType);
        GameObject newObject = UnityEngine.Object.Instantiate(prefabUIWindow);

        UIWindow uiWindow = newObject.GetComponent<UIWindow>();
        // The prefab's root must carry a UIWindow component, and the callback is attached before
        // the caller receives the object.
        uiWindow.OnCompleteWork += callBack;

        return newObject;
    }
}
