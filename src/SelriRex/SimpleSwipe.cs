/*
 * Turns left-button mouse drags into per-frame dx and dy values for other code to read. A press
 * resets the samples and starts sampling. Each frame while sampling, dx and dy take the pointer's
 * movement since the previous frame, then are scaled by that frame's scaled or unscaled delta
 * time. Releasing the button switches the component off, so dx and dy read zero every frame until
 * SetIsOn(true) is called again.
 */
namespace SelriRex
{
    using UnityEngine;

    public class SimpleSwipe : MonoBehaviour
    {
        public float dx;
        public float dy;
        public bool isOn = true;
        /// <summary>
        /// Chooses Time.unscaledDeltaTime over Time.deltaTime for both the countdown and the
        /// scaling, so dragging still registers when timeScale is zero.
        /// </summary>
        public bool isUnscaledDeltaTime;

        private float mouseCurrX;
        private float mousePrevX;

        private float mouseCurrY;
        private float mousePrevY;

        private bool isSampling;
        private float dt;

        /// <summary>
        /// Turning off also clears the stored positions and deltas.
        /// </summary>
        public void SetIsOn(bool b)
        {
            this.isOn = b;
            if (!this.isOn)
            {
                this.mouseCurrX = 0;
                this.mousePrevX = 0;
                this.mouseCurrY = 0;
                this.mousePrevY = 0;
                this.dy = 0;
                this.dx = 0;
            }
        }

        void Update()
        {
            if (this.isOn)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Sampling runs for 1000 seconds of frame time after a press; once dt drops
                    // below zero, isSampling stops it.
                    this.dt = 1000;
                    this.isSampling = true;
                    this.dy = 0;
                    this.mouseCurrX = Input.mousePosition.x;
                    this.mousePrevX = this.mouseCurrX;
                    this.mouseCurrY = Input.mousePosition.y;
                    this.mousePrevY = this.mouseCurrY;
                }
                // Release disables the component itself, so later presses are ignored until
                // SetIsOn(true).
                if (Input.GetMouseButtonUp(0))
                {
                    this.isOn = false;
                    this.dy = 0;
                    this.dx = 0;
                }

                if (this.dt < 0)
                {
                    this.dt = 0;
                    this.isSampling = false;
                }
                else
                {
                    if (this.isUnscaledDeltaTime)
                        this.dt -= Time.unscaledDeltaTime;
                    else
                        this.dt -= Time.deltaTime;

                    if (isSampling)
                    {
                        this.mousePrevX = this.mouseCurrX;
                        this.mouseCurrX = Input.mousePosition.x;
                        // Movement since the last frame: pointer x of 100, then 130, gives dx 30
                        // before scaling.
                        this.dx = this.mouseCurrX - this.mousePrevX;

                        this.mousePrevY = this.mouseCurrY;
                        this.mouseCurrY = Input.mousePosition.y;
                        this.dy = this.mouseCurrY - this.mousePrevY;
                    }
                }

                // Scaling weights the delta by frame time: 30 pixels at 0.02 s becomes 0.6.
                if (this.isUnscaledDeltaTime)
                {
                    this.dx *= Time.unscaledDeltaTime;
                    this.dy *= Time.unscaledDeltaTime;
                }
                else
                {
                    this.dx *= Time.deltaTime;
                    this.dy *= Time.deltaTime;
                }
            }
            else
            {
                this.dx = 0;
                this.dy = 0;
            }
        }
    }
}
