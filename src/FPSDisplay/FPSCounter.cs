/*
 * Keeps a ring buffer of per-frame FPS samples and, each frame, recomputes the average, highest
 * and lowest over the samples filled so far. Update rebuilds the buffer when its length differs
 * from frameRange, then adds one sample and rescans.
 */
using UnityEngine;

namespace FPSDisplay
{
    public class FPSCounter : MonoBehaviour
    {
        /// <summary>
        /// Number of samples kept; zero or below is raised to 1 when the buffer is built.
        /// </summary>
        public int frameRange = 60;

        private int[] frameBuffer;
        private int bufferIndex;
        private int bufferCount;

        public int AverageFPS { get; private set; }
        public int HighestFPS { get; private set; }
        public int LowestFPS { get; private set; }

        void InitializeBuffer()
        {
            if (frameRange <= 0)
            {
                frameRange = 1;
            }

            frameBuffer = new int[frameRange];
            bufferIndex = 0;
            bufferCount = 0;
        }

        void Update()
        {
            // Changing frameRange at runtime discards all samples and restarts the window.
            if (frameBuffer == null || frameBuffer.Length != frameRange)
            {
                InitializeBuffer();
            }

            UpdateBuffer();
            CalculateFPS();
        }

        void UpdateBuffer()
        {
            // Instantaneous rate, truncated: a 0.016 s frame gives 62.
            frameBuffer[bufferIndex] = (int)(1f / Time.unscaledDeltaTime);
            bufferIndex++;
            if (bufferCount < frameRange) bufferCount++;

            if (bufferIndex >= frameRange)
            {
                bufferIndex = 0;
            }
        }

        void CalculateFPS()
        {
            int sum = 0;
            int highest = 0;
            int lowest = int.MaxValue;

            for (int i = 0; i < bufferCount; i++)
            {
                int fps = frameBuffer[i];
                sum += fps;

                if (fps > highest)
                {
                    highest = fps;
                }

                if (fps < lowest)
                {
                    lowest = fps;
                }
            }

            // UpdateBuffer runs first, so bufferCount is at least 1 and this never divides by
            // zero; integer division truncates the mean.
            AverageFPS = sum / bufferCount;
            HighestFPS = highest;
            LowestFPS = lowest;
        }
    }
}
