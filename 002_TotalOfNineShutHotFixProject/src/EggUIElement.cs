/*
 * Shows one egg as a titled button whose background colour follows isActive. A click opens a
 * MessageBox with the egg's content when it is active, or with its prompt when it is not. FillIn
 * sets which egg is shown, and the click reads that egg at click time.
 */
using DG.Tweening;
using static Framework;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    public class EggUIElement : UIElement
    {
        public Text contentText;
        public Button openEggButton;
        public Image backgroundImage;
        public Egg CurEgg { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            this.contentText = this.TargetUIElement.GetChild("Content")?.GetComponent<Text>();
            this.openEggButton = this.TargetUIElement.GetChild("OpenEggButton")?.GetComponent<Button>();
            this.backgroundImage = this.TargetUIElement.GetChild("Background")?.GetComponent<Image>();
            EventTriggerListener.Get(this.openEggButton).onClick = (n) =>
            {
                if (CurEgg != null)
                    if (CurEgg.isActive)
                    {
                        // An empty confirm action and a null cancel show only the confirm button,
                        // and that button just closes the box.
                        MessageBox.Create(CurEgg.content, () => { }, null);
                    }
                    else
                    {
                        MessageBox.Create(CurEgg.prompt, () => { }, null);
                    }
            };
        }

        public void FillIn(Egg egg)
        {
            this.CurEgg = egg;
            // With a null egg, the title and colour from the previous egg stay and clicks do
            // nothing; a failed colour parse also leaves the colour unchanged.
            if (CurEgg != null)
            {
                this.contentText.text = CurEgg.title;
                if (CurEgg.isActive)
                {
                    if (ColorUtility.TryParseHtmlString("#035453", out Color color1))
                        this.backgroundImage.color = color1;
                }
                else
                {
                    if (ColorUtility.TryParseHtmlString("#42C3C2", out Color color1))
                        this.backgroundImage.color = color1;
                }
            }
        }
    }
}
