using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The HUD and menus: objective text, crosshair, shield bar, hurt flash, pause menu and loading
/// screen.
/// </summary>
public class UI : MonoBehaviour
{
    public Text objectiveText;
    public Image crosshair;
    public Image shieldBar;
    public Image hurtFlash;
    public GameObject pauseMenu;
    public GameObject loadingScreen;

    public Color lockColor = Color.red;
    public float fireKick = 1.5F;
    public float kickRecovery = 10;
    public float hurtFade = 2;

    [HideInInspector]
    public bool paused;

    private Color crosshairColor;

    private void Awake()
    {
        crosshairColor = crosshair.color;
    }

    // Update is called once per frame
    void Update()
    {
        // The crosshair eases back to its size after a kick, and the hurt flash fades out.
        Transform t = crosshair.transform;
        t.localScale -= (t.localScale - Vector3.one) * Mathf.Min(1, kickRecovery * Time.deltaTime);

        Color c = hurtFlash.color;
        c.a = Mathf.Clamp(c.a - hurtFade * Time.deltaTime, 0, 1);
        hurtFlash.color = c;
    }

    public void SetPause(bool pause)
    {
        paused = pause;
        pauseMenu.SetActive(pause);
        // The mouse is free while paused and locked to the game otherwise.
        SetMouseLocked(!pause);
    }

    public void TogglePause()
    {
        SetPause(!paused);
    }

    public void SetMouseLocked(bool locked)
    {
        Cursor.lockState = locked ? CursorLockMode.Locked : CursorLockMode.None;
        Cursor.visible = !locked;
    }

    public void SetCursorLock(bool locked)
    {
        // The crosshair takes the lock colour while a target is marked.
        crosshair.color = locked ? lockColor : crosshairColor;
    }

    public void AnimateFire()
    {
        crosshair.transform.localScale = Vector3.one * fireKick;
    }

    public void ShowHurtFlash()
    {
        Color c = hurtFlash.color;
        c.a = 1;
        hurtFlash.color = c;
    }

    public void SetShieldLevel(float level)
    {
        shieldBar.fillAmount = level;
    }

    public void SetObjective(string text)
    {
        objectiveText.text = text;
    }

    public IEnumerator DoLoadScene(string sceneName)
    {
        loadingScreen.SetActive(true);
        // Waits one frame so the loading screen shows before the load.
        yield return null;
        SceneManager.LoadScene(sceneName);
    }
}
