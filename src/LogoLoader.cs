using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shows the partner logo and background from StreamingAssets, then switches to the game canvas
/// after three seconds or on the first ended touch, whichever comes first.
/// </summary>
public class LogoLoader : MonoBehaviour 
{
    /// <summary>
    /// Игровой Канвас.
    /// </summary>
    public GameObject gameCanavas;

    /// <summary>
    /// картинка лого
    /// </summary>
    public Image image;

    /// <summary>
    /// Задняя подложка
    /// </summary>
    public Image background;    
           
    /// <summary>
    /// Sprite лого
    /// </summary>
    private Sprite logoSprite;
           
    /// <summary>
    /// Текстуры лого и фона
    /// </summary>
    private Texture2D texture;
    private Texture2D textureFone;

    /// <summary>
    /// Set by the first NextScene call so the canvas switch happens once, even if a touch and the
    /// coroutine's timer both finish.
    /// </summary>
    private bool skip;

   
    /// <summary>
    /// Как только стартует игра, загружаем и показываем картинки лого и фона,
    /// после чего запускаем игровой канвас
    /// </summary>
    void Start()
    {
        StartCoroutine(LoadImage());       
    }

    private void Update() {
        if (Input.touchCount > 0) {
            foreach(var touch in Input.touches) {
                // Any finger lifting skips the logo; several ended touches in one frame are
                // harmless because NextScene ignores repeat calls.
                if(touch.phase == TouchPhase.Ended) {
                    NextScene();
                }
            }
        }
    }

    /// <summary>
    /// Загрузка и отображение картинки лого
    /// </summary>
    IEnumerator LoadImage()
    {
        Debug.Log("start corutine");
        string fileName = "prov.png";
        string fileFoneName = "prov_back.png";
        var path = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
        var path2 = System.IO.Path.Combine(Application.streamingAssetsPath, fileFoneName);
        // A path with a scheme, for example a jar: path inside an Android package, cannot be read
        // with File, so it is fetched through WWW instead.
        if(path.Contains("://")|| path.Contains(":///")) { //если путь содержит "://", то для загрузки форматов png и jpg можем воспользоваться WWW
            WWW www = new WWW(path);
            // Busy-waits inside the coroutine, so the frame stalls until the file is read; no
            // yield happens here.
            while (!www.isDone) { }
            if (string.IsNullOrEmpty(www.error)) {
                // The 2x2 size is only a placeholder; loading the image resizes the texture to the
                // file's real dimensions.
                texture = new Texture2D(2,2);
                www.LoadImageIntoTexture(texture);
            }
            www.Dispose();

            WWW www_fone = new WWW(path2);
            while (!www_fone.isDone) { }
            if (string.IsNullOrEmpty(www_fone.error)) {
                textureFone = new Texture2D(1, 1);
                www_fone.LoadImageIntoTexture(textureFone);
            }
            www_fone.Dispose();
        }
        else { //иначе читаем файлы напрямую и загружаем картинки в текстуры
            if (System.IO.File.Exists(path)) {
                var imgData = System.IO.File.ReadAllBytes(path);
                texture = new Texture2D(2, 2);
                texture.LoadImage(imgData);
            }
            if (System.IO.File.Exists(path2)) {
                var imgData = System.IO.File.ReadAllBytes(path2);
                textureFone = new Texture2D(1, 1);
                textureFone.LoadImage(imgData);
            }
        }

        // A missing or failed background leaves the Image's existing sprite in place.
        if (textureFone != null) {
            Sprite spriteFone = Sprite.Create(textureFone, new Rect(0, 0, textureFone.width, textureFone.height), new Vector2(0.5f,0.5f));
            background.sprite = spriteFone;
        }

        if (texture != null) 
        {
            Debug.Log("Load logo imgData != null");
            //Создаем объект спрайта из подгруженной картинки
            logoSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            //применяем заготовку к Image обекту
            image.sprite = logoSprite;
            image.preserveAspect = true;
            image.SetNativeSize();

            // The three-second wait runs only when a logo was loaded; without one the game canvas
            // opens at once.
            yield return new WaitForSeconds(3f);
        }
        else { Debug.Log("imgData == null"); }
        NextScene();
    }

    private void NextScene() {
        if (!skip) {
            skip = true;
            gameCanavas.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
