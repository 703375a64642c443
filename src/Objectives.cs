/*
 * Asset holding the ordered list of objectives, shown one after another.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Objectives", menuName = "ScriptableObjects/Objectives", order = 1)]
public class Objectives : ScriptableObject
{
    public List<Objective> objectives;
}
