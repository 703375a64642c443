/*
 * Steps through the objectives asset in order and shows each message in the UI. Every 100 frames
 * it checks the current objective by looking for live Destructible objects with the required
 * names, and when none remain the next objective starts. Running past the last objective shows
 * VICTORY and loads the End scene three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectivesManager : MonoBehaviour
{
    public Objectives objectives;
    public UI ui;

    /// <summary>
    /// Starts at -1 so the first SwitchToNextObjective call in Start moves to index 0.
    /// </summary>
    private int currentObjectiveIndex = -1;

    void Start()
    {
        SwitchToNextObjective();
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.frameCount % 100 == 0)
        {
            // check if we completed the current objective if its to destroy a gameobject
            Objective currentObjective = getCurrentObjective();
            // An objective with no required names is never completed by this check, so the
            // sequence stays on it.
            if(currentObjective && currentObjective.requiresDestroyingGameObjectNames.Count > 0)
            {
                bool allDestroyed = true;
                // Matching is by GameObject name only, so any live Destructible with a required
                // name keeps the objective open.
                List<string> namesList = toNames(FindObjectsOfType<Destructible>());
                foreach(string name in currentObjective.requiresDestroyingGameObjectNames)
                {
                    if(namesList.Contains(name))
                    {
                        allDestroyed = false;
                        break;
                    }
                }

                if(allDestroyed)
                {
                    SwitchToNextObjective();
                }
            }
        }
    }

    IEnumerator DoShowEnd()
    {
        yield return new WaitForSeconds(3F);

        SceneManager.LoadScene("End");
    }

    private void SwitchToNextObjective()
    {
        currentObjectiveIndex++;
        Objective nextObjective = getCurrentObjective();
        if(nextObjective)
        {
            // Turns a literal backslash-n typed in the asset into a real line break.
            ui.SetObjective(nextObjective.message.Replace("\\n", "\n"));
        } else
        {
            ui.SetObjective("VICTORY");
            StartCoroutine(DoShowEnd());
        }
    }

    private List<string> toNames(Destructible[] destructibles)
    {
        List<string> names = new List<string>();

        foreach(Destructible d in destructibles)
        {
            names.Add(d.gameObject.name);
        }

        return names;
    }

    private Objective getCurrentObjective()
    {
        if (currentObjectiveIndex < objectives.objectives.Count)
        {
            return objectives.objectives[currentObjectiveIndex];
        }

        return null;
    }
}
