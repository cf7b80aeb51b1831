/*
 * Drags a panel horizontally after the mouse while switched on. SetActiveSwipe(true) records the
 * pointer and panel positions. Each Update then eases the panel's x toward its start x plus the
 * pointer's horizontal offset, and clamps it between leftBorderX and half the screen width.
 */
namespace SelriRex
{
    using UnityEngine;

    public class SwipePanelLevel : MonoBehaviour
    {
        public float speed = 1;
        public bool isOn = false;
        public float leftBorderX;

        Transform tr;
        RectTransform rtr;

        Vector3 target;
        Vector3 targetStart;
        Vector3 posStart;
        Vector3 posDelta;

        /// <summary>
        /// Smoothed x kept apart from the transform, so easing and clamping share one value.
        /// </summary>
        float px;

        void Awake()
        {
            this.tr = this.GetComponent<Transform>();
            this.rtr = this.GetComponent<RectTransform>();
        }

        public void SetActiveSwipe(bool b)
        {
            this.isOn = b;
            if (this.isOn)
            {
                this.targetStart = Input.mousePosition;
                this.posStart = this.tr.position;

                this.px = this.tr.position.x;
            }
        }

        void Update()
        {
            if (isOn)
            {
                target = this.posStart + new Vector3((Input.mousePosition - this.targetStart).x, 0, 0);
                // Lerp factor is deltaTime times speed, which Mathf.Lerp clamps to 1. At 0.02 s
                // and speed 1, px covers 2% of the remaining gap.
                this.px = Mathf.Lerp(this.px, this.target.x, Time.deltaTime * this.speed);
                this.tr.position = new Vector3(this.px, this.tr.position.y, this.tr.position.z);

                if (this.leftBorderX > this.tr.position.x)
                {
                    this.tr.position = new Vector3(this.leftBorderX, this.tr.position.y, this.tr.position.z);
                    this.px = this.leftBorderX;
                }
                else
                {
                    // Screen.width / 2 is integer division, so a width of 1081 gives 540.
                    if (this.tr.position.x > Screen.width / 2)
                    {
                        this.tr.position = new Vector3(Screen.width / 2, this.tr.position.y, this.tr.position.z);
                        this.px = Screen.width / 2;
                    }
                }
            }
        }
    }
}
