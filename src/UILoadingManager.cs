/*
 * Shows a fading logo while the Game scene loads in the background, then switches to that scene.
 * Start begins the load with activation held back, and the logo and its text fade in over one
 * second. After that fade, sounds are loaded and the load is awaited up to 0.9. The logo then
 * fades out in half a second, the scene is allowed to activate, and both images are hidden after a
 * last one-second tween.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoadingManager : SingletonMono_Destroyable<UILoadingManager>
{
    public RectTransform rt_CompanyLogo;
    public Image image_CompanyLogo;
    public Image image_CompanyLogoText;
    AsyncOperation AsyncOperation;

    void Start()
    {
        AsyncOperation = SceneManager.LoadSceneAsync("Game");
        // Holding activation back keeps the scene from switching in before the logo sequence ends,
        // and Unity holds progress at 0.9 until this becomes true.
        AsyncOperation.allowSceneActivation = false;

        ShowCompanyLogo();
    }

    public void ShowCompanyLogo()
    {
        StartCoroutine(Cor_ShowCompanyLogo());
    }

    IEnumerator Cor_ShowCompanyLogo()
    {
        // Waits one frame before positioning and showing the logo.
        yield return null;
        rt_CompanyLogo.localPosition = Vector3.zero;

        image_CompanyLogo.gameObject.SetActive(true);
        image_CompanyLogoText.gameObject.SetActive(true);
        image_CompanyLogo.color = Util.GetColor32(255, 255, 255, 0);
        image_CompanyLogoText.color = Util.GetColor32(255, 255, 255, 0);

        DOTween.To(() => image_CompanyLogoText.color, color => image_CompanyLogoText.color = color, Util.GetColor32(255, 255, 255, 255), 1f);
        // Only the logo tween's completion chains the next step; the text tween has the same
        // duration.
        DOTween.To(() => image_CompanyLogo.color, color => image_CompanyLogo.color = color, Util.GetColor32(255, 255, 255, 255), 1f).OnComplete(() =>
        {
            StartCoroutine(Cor_HideCompanyLogo());
        });
    }

    IEnumerator Cor_HideCompanyLogo()
    {
        SoundManager.Instance.LoadSound();
        // Polls once per frame until everything except activation is done.
        while (AsyncOperation.progress < 0.9f)
        {
            yield return null;
        }

        DOTween.To(() => image_CompanyLogoText.color, color => image_CompanyLogoText.color = color, Util.GetColor32(255, 255, 255, 0), 0.5f);
        DOTween.To(() => image_CompanyLogo.color, color => image_CompanyLogo.color = color, Util.GetColor32(255, 255, 255, 0), 0.5f).OnComplete(()=> 
        {
            AsyncOperation.allowSceneActivation = true;
            DOTween.To(() => image_CompanyLogo.color, color => image_CompanyLogo.color = color, Util.GetColor32(0, 0, 0, 0), 1f).OnComplete(()=> 
            {
                image_CompanyLogo.gameObject.SetActive(false);
                image_CompanyLogoText.gameObject.SetActive(false);
            });
        });
    }
}
