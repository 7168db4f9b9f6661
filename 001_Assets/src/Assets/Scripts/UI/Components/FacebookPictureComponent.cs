/*
 * Shows a profile picture on an Image on the same object, adding an Image if there is none. Each
 * load first stops any download in progress and puts the default sprite from Resources in place,
 * so an older, slower request can never overwrite a newer one, and the default stays unless a
 * download succeeds. A download runs as a coroutine that polls WWW once a frame. On error it logs
 * a warning and leaves the default.
 */
namespace PokerKO.UI.Components
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A Facebook profile picture: shows the default picture at once, asks for the user's picture by its url
    /// (or by the user's Facebook id) and shows it once downloaded. Enabling and disabling the component shows and hides
    /// the picture.
    /// </summary>
    public sealed class FacebookPictureComponent : MonoBehaviour
    {
        /// <summary>
        /// Placeholders: the user id, then width and height.
        /// </summary>
        private const string kPictureByIdUrlFormat = "https://graph.facebook.com/{0}/picture?width={1}&height={2}";
        private const string kDefaultPictureName = "FacebookDefaultPicture";

        private Image _image;
        private Coroutine _loading;

        /// <summary>
        /// Resolved on first use, so OnEnable and the load methods work without prior setup.
        /// </summary>
        public Image Image
        {
            get
            {
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                    if (_image == null)
                    {
                        _image = gameObject.AddComponent<Image>();
                    }
                }
                return _image;
            }
        }

        public void LoadPicture(string facebookId)
        {
            // Uses the configured profile picture size for both width and height.
            LoadPicture(string.Format(kPictureByIdUrlFormat, facebookId, AppConfig.FacebookConfig.kProfilePictureSize,
                AppConfig.FacebookConfig.kProfilePictureSize), AppConfig.FacebookConfig.kProfilePictureSize, AppConfig.FacebookConfig.kProfilePictureSize);
        }

        public void LoadPicture(string url, int width, int height)
        {
            StopLoading();
            ShowDefaultPicture();
            // With an empty url, or an object inactive in the hierarchy where a coroutine cannot
            // be started, only the default picture is shown.
            if (string.IsNullOrEmpty(url) || !gameObject.activeInHierarchy)
            {
                return;
            }
            _loading = StartCoroutine(Download(url));
        }

        public void LoadDefaultPicture()
        {
            StopLoading();
            ShowDefaultPicture();
        }

        private void OnEnable()
        {
            Image.enabled = true;
        }

        private void OnDisable()
        {
            Image.enabled = false;
        }

        private IEnumerator Download(string url)
        {
            using (var www = new WWW(url))
            {
                while (!www.isDone)
                {
                    yield return null;
                }
                // Cleared on completion, so a later StopLoading does not try to stop a finished
                // coroutine.
                _loading = null;
                if (!string.IsNullOrEmpty(www.error))
                {
                    // the default picture stays
                    Debug.LogWarning(string.Format("FacebookPictureComponent: {0}: {1}", url, www.error));
                }
                else
                {
                    var texture = www.texture;
                    // The sprite covers the whole texture, with its pivot at the centre.
                    Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
        }

        private void ShowDefaultPicture()
        {
            Image.sprite = Resources.Load<Sprite>(kDefaultPictureName);
        }

        private void StopLoading()
        {
            if (_loading != null)
            {
                StopCoroutine(_loading);
                _loading = null;
            }
        }
    }
}
