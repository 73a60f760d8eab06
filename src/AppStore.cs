/*
 * Lists the store targets, valued from zero in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum AppStore
{
	quabetix=0,MacAppStore,iOSAppStore,Google,Amazon,Samsung,TresDm,Oculus,Steam,Unlocked
}
