using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI.Atlas
{
    // An Image whose sprite is set by name from the sprite atlas (the Resources sprites).
    public class ExtendedImage : MonoBehaviour
    {
        private Image _image;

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

        public void SetSprite(string spriteName)
        {
            Image.sprite = UnityEngine.Resources.Load<Sprite>(spriteName);
        }
    }
}
