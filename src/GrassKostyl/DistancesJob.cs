/*
 * Turns the distance from cameraPosition to each grass position into a fade value clamped to [0,
 * 1], for three separate grass groups. Callers fill the camera position, the position arrays and
 * the fade settings, and ThreadFunction then writes a fresh alpha array for group 1, then group 2,
 * then group 3.
 */
using UnityEngine;

namespace GrassKostyl
{
    public class DistancesJob : ThreadedJob
    {
        public float fadeDistance1, multiplayer1;
        public float fadeDistance2, multiplayer2;
        public float fadeDistance3, multiplayer3;

        public Vector3 cameraPosition;
        public Vector3[] grass1Positions;
        public Vector3[] grass2Positions;
        public Vector3[] grass3Positions;
        public float[] alpha1;
        public float[] alpha2;
        public float[] alpha3;

        protected override void ThreadFunction()
        {
            Process(ref alpha1, ref grass1Positions, ref fadeDistance1, ref multiplayer1);
            Process(ref alpha2, ref grass2Positions, ref fadeDistance2, ref multiplayer2);
            Process(ref alpha3, ref grass3Positions, ref fadeDistance3, ref multiplayer3);
        }

        /// <summary>
        /// Arrays are passed by ref so that the new buffer replaces the matching alphaN field; each
        /// alpha array ends up the same length as its position array.
        /// </summary>
        void Process(ref float[] alpha, ref Vector3[] grassPositions, ref float fadeDistance, ref float multiplayer)
        {
            alpha = new float[grassPositions.Length]; // recreate buffer
            for (int i = 0; i < grassPositions.Length; i++)
            {
                // Example: distance 10, fadeDistance 25 and multiplayer 2 give (1 - 0.4) * 2 =
                // 1.2, which is clamped to 1; distance 20 gives 0.4.
                alpha[i] = (1f - (cameraPosition - grassPositions[i]).magnitude / fadeDistance) * multiplayer;
                if (alpha[i] > 1f)
                {
                    alpha[i] = 1f;
                }
                else
                if (alpha[i] < 0f)
                {
                    alpha[i] = 0f;
                }
            }
        }
    }
}
