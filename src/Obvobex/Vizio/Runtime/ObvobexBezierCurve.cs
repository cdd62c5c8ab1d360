/*
 * A curve through the child transforms of its GameObject named CurvePoint0, CurvePoint1 ..., in
 * child order (other children, such as the ship the holder carries, are not points): one cubic
 * Bezier segment between each two points. With autoSmooth the segment handles are set from the
 * neighbouring points so the curve passes smoothly through every point; without it the
 * segments are straight. Init reads the points and measures the curve; points are then found by
 * distance along it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Obvobex.Vizio.Runtime
{
    public class ObvobexBezierCurve : MonoBehaviour
    {
        public bool autoSmooth;
        /// <summary>A start position on the curve, as a fraction of its length.</summary>
        public float TestValue;

        private const int SamplesPerSegment = 32;
        private readonly List<Vector3> samples = new List<Vector3>();
        private readonly List<float> distances = new List<float>();

        public float Length { get; private set; }

        public void Init()
        {
            List<Vector3> p = new List<Vector3>();
            foreach (Transform child in transform)
                if (child.name.StartsWith("CurvePoint"))
                    p.Add(child.position);
            samples.Clear();
            distances.Clear();
            Length = 0f;
            for (int i = 0; i + 1 < p.Count; i++)
            {
                Vector3 h1 = p[i], h2 = p[i + 1];
                if (autoSmooth)
                {
                    h1 = p[i] + (p[i + 1] - p[Mathf.Max(i - 1, 0)]) * (1f / 6f);
                    h2 = p[i + 1] - (p[Mathf.Min(i + 2, p.Count - 1)] - p[i]) * (1f / 6f);
                }
                for (int s = i == 0 ? 0 : 1; s <= SamplesPerSegment; s++)
                {
                    float t = (float)s / SamplesPerSegment, u = 1f - t;
                    Vector3 point = p[i] * (u * u * u) + h1 * (3f * u * u * t) + h2 * (3f * u * t * t) + p[i + 1] * (t * t * t);
                    if (samples.Count > 0)
                        Length += Vector3.Distance(samples[samples.Count - 1], point);
                    samples.Add(point);
                    distances.Add(Length);
                }
            }
        }

        /// <summary>The point at a distance along the curve from its first point.</summary>
        public Vector3 GetInterpolatedPoint(float distance)
        {
            if (samples.Count == 0)
                return transform.position;
            for (int k = 1; k < samples.Count; k++)
                if (distances[k] >= distance)
                {
                    float span = distances[k] - distances[k - 1];
                    return Vector3.Lerp(samples[k - 1], samples[k], span > 0f ? (distance - distances[k - 1]) / span : 0f);
                }
            return samples[samples.Count - 1];
        }
    }
}
