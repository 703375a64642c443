/*
 * Asset describing one objective: its message and the object names to destroy.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Objective", menuName = "ScriptableObjects/Objective", order = 2)]
public class Objective : ScriptableObject
{
    public string message;
    public List<string> requiresDestroyingGameObjectNames;

}
