/*
 * Keeps one module container per action type for a host and forwards actions and activation
 * changes to it. Register_Func initializes each container and stores it under its action type.
 * Dispatch_Func finds that container through TryGet_Func and passes the action and its optional
 * data on. The dictionary is the only state; every method shares it, and GetContainerDic exposes
 * it.
 */
using System.Collections.Generic;
using Evmeno;
using Evmeno.DynamicData;
using UnityEngine;

public sealed class HostModuleRouter
{
    private readonly Dictionary<EventDriven.ActionType, ModuleComponentContainer> actionTypeToContainerDic = new();

    /// <summary>
    /// Returns the router's own dictionary, so any change made through it also changes lookups and
    /// dispatch.
    /// </summary>
    public Dictionary<EventDriven.ActionType, ModuleComponentContainer> GetContainerDic => actionTypeToContainerDic;

    public void Clear_Func() => actionTypeToContainerDic.Clear();

    public void Register_Func(Transform _ownerTrf, ModuleComponentContainer _container, Prop_Script _propClass)
    {
        if (_container == null)
        {
            return;
        }

        // Init runs before the duplicate check, so a container whose action type is already taken
        // is still initialized but never stored; the first container registered keeps the slot.
        _container.Init_Func(_propClass);

        EventDriven.ActionType key = _container.actionType;

        if (actionTypeToContainerDic.ContainsKey(key))
        {
            ModuleComponentContainer existingContainer = actionTypeToContainerDic[key];
            return;
        }

        actionTypeToContainerDic.Add(key, _container);
    }

    public bool TryGet_Func(EventDriven.ActionType _actionType, out ModuleComponentContainer _container)
    {
        // A key that maps to a null container counts as missing: the caller gets false and a null
        // out value.
        if (actionTypeToContainerDic.TryGetValue(_actionType, out _container) && _container != null)
        {
            return true;
        }

        _container = null;
        return false;
    }

    public bool Dispatch_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    {
        if (!TryGet_Func(_actionType, out ModuleComponentContainer container))
        {
            return false;
        }

        container.OnAction_Func(_actionType, _dyData);
        return true;
    }

    public void ActivateAll_Func()
    {
        foreach (ModuleComponentContainer container in actionTypeToContainerDic.Values)
        {
            if (container == null)
            {
                continue;
            }

            container.Activate_Func();
        }
    }

    public void DeactivateAll_Func(bool _isInit = false)
    {
        // Passing true skips deactivation entirely and leaves every container as it is.
        if (_isInit)
        {
            return;
        }

        foreach (ModuleComponentContainer container in actionTypeToContainerDic.Values)
        {
            if (container == null)
            {
                continue;
            }

            container.Deactivate_Func(false);
        }
    }

    private static string GetPath_Func(Transform _trf)
    {
        return _trf == null ? "<null>" : _trf.GetPath_Func();
    }
}
