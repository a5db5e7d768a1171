/*
 * Startup splash. Its Start coroutine initialises UnbiasedTimeProvider, ZPlayerPrefs with the
 * serialized keys and UpdateScriptsExecutor, and starts HeroCraftSDK initialisation. It then loads
 * the EpisodeSelection scene asynchronously while a progress bar tracks it. The splash object
 * survives the load, waits one second, triggers its Animator's "Show" trigger, and OnAnimComplete
 * later destroys it. Promocode handling is hooked into the SDK only after SDK initialisation
 * reports success.
 */
using System.Collections;
using Assets.Scripts.Promo;
using HeroCraftSDK.API;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    [SerializeField] private Sprite m_splash4x3;
    [SerializeField] private Sprite m_splash16x9;
    [SerializeField] private Image m_targetImage;
    [SerializeField] private Image m_targetColor;
    [SerializeField] private ProgressBarCircle m_progressBar;
    [SerializeField] private string[] m_SKeys;


    private IEnumerator Start()
    {
        UnbiasedTimeProvider.Init();
        ZPlayerPrefs.Init(m_SKeys);
        UpdateScriptsExecutor.Run();

        InitHCSDK();

        // An aspect ratio above 1.34, which is wider than 4:3 (about 1.333), selects the 16:9
        // sprite.
        m_targetImage.sprite = Camera.main.aspect > 1.34f ? m_splash16x9 : m_splash4x3;
        DontDestroyOnLoad(gameObject);
        AsyncOperation op = SceneManager.LoadSceneAsync("EpisodeSelection");
        while (!op.isDone)
        {
            // The last progress value seen in the loop can be below 1, so the bar is set to 1
            // after the loop.
            m_progressBar.Value = op.progress;
            yield return null;
        }

        m_progressBar.Value = 1f;

        yield return new WaitForSeconds(1);

        GetComponent<Animator>().SetTrigger("Show");
    }

    void OnAnimComplete()
    {
        Debug.Log("OnAnimComplete");
        // Destroying the object ends the lifetime that DontDestroyOnLoad gave it.
        Destroy(gameObject);
    }

    private void InitHCSDK()
    {
        Debug.Log("Init HCSDK");

        // The callback is registered before Initialize so the result has a receiver.
        Core.RegisterInitCallback(result =>
        {
            if (result)
            {
                Debug.Log("Init HCSDK successful");
            }
            else
            {
                Debug.LogError("Init HCSDK failed");
                return;
            }

            // Register method for promocode handling
            Promo.SetBonusesCB(PromocodeManager.ApplyPromocode);
        });

        Core.Initialize(string.Empty, false, 0, 13, 46, true, false);
    }
}
