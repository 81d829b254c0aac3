// Stand-in for the Unity spline package (Spline and SplineUtilities.SplineUtils), which no registry
// serves here: a small working replacement with the members the game's scripts call. The curve
// passes smoothly through its nodes (Catmull-Rom), closed into a loop where `closed` is set, and
// its parameter 0..1 runs in proportion to the distance along it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	public Transform[] nodes;
	public float[] customValues;
	public bool closed;

	const int Samples = 64;
	// The distance along the curve at each sample, Samples a segment.
	List<float> distances;

	int Segments { get { return closed ? nodes.Length : nodes.Length - 1; } }

	int Index(int i) { return closed ? (i + nodes.Length) % nodes.Length : Math.Max(0, Math.Min(nodes.Length - 1, i)); }

	/// <summary>Interpolates four node values at t within segment s.</summary>
	float CatmullRom(int s, float t, Func<int, float> value)
	{
		float p0 = value(s - 1), p1 = value(s), p2 = value(s + 1), p3 = value(s + 2);
		return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t * t + (3 * p1 - p0 - 3 * p2 + p3) * t * t * t);
	}

	Vector3 Point(int s, float t)
	{
		return new Vector3(
			CatmullRom(s, t, i => nodes[Index(i)].position.x),
			CatmullRom(s, t, i => nodes[Index(i)].position.y),
			CatmullRom(s, t, i => nodes[Index(i)].position.z));
	}

	List<float> Distances
	{
		get
		{
			if (distances == null)
			{
				distances = new List<float> { 0 };
				Vector3 last = Point(0, 0);
				for (int k = 1; k <= Segments * Samples; k++)
				{
					Vector3 p = Point((k - 1) / Samples, (float)((k - 1) % Samples + 1) / Samples);
					distances.Add(distances[k - 1] + Vector3.Distance(last, p));
					last = p;
				}
			}
			return distances;
		}
	}

	public float Length { get { return Distances[Distances.Count - 1]; } }

	/// <summary>Turns the parameter into a segment and a place within it, by distance.</summary>
	void Locate(float param, out int segment, out float t)
	{
		float d = Mathf.Clamp(param, 0, 1) * Length;
		int k = Distances.BinarySearch(d);
		if (k < 0)
			k = Math.Max(~k - 1, 0);
		k = Math.Min(k, Distances.Count - 2);
		float span = Distances[k + 1] - Distances[k];
		float sample = k + (span > 0 ? (d - Distances[k]) / span : 0);
		segment = Math.Min((int)(sample / Samples), Segments - 1);
		t = sample / Samples - segment;
	}

	public Vector3 GetPositionOnSpline(float param)
	{
		int s;
		float t;
		Locate(param, out s, out t);
		return Point(s, t);
	}

	/// <summary>Looks along the tangent, with its up blended from the nodes'.</summary>
	public Quaternion GetOrientationOnSpline(float param)
	{
		int s;
		float t;
		Locate(param, out s, out t);
		Vector3 tangent = Point(s, Math.Min(t + 0.01f, 1)) - Point(s, Math.Max(t - 0.01f, 0));
		return Quaternion.LookRotation(tangent, Vector3.Lerp(nodes[Index(s)].up, nodes[Index(s + 1)].up, t));
	}

	public float GetCustomValueOnSpline(float param)
	{
		int s;
		float t;
		Locate(param, out s, out t);
		return CatmullRom(s, t, i => customValues[Index(i)]);
	}

	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		return GetClosestPointParam(point, iterations, 0, 1, 0.01f);
	}

	/// <summary>Samples [start, end] every step, then halves the step around the best sample
	/// `iterations` times.</summary>
	public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step)
	{
		float best = start;
		Func<float, float> distance = p => Vector3.Distance(point, GetPositionOnSpline(p));
		for (float p = start; p <= end + 1e-6f; p += step)
			if (distance(p) < distance(best))
				best = p;
		for (int i = 0; i < iterations; i++)
		{
			step /= 2;
			foreach (float p in new[] { Math.Max(best - step, start), Math.Min(best + step, end) })
				if (distance(p) < distance(best))
					best = p;
		}
		return best;
	}
}

namespace SplineUtilities
{
	public static class SplineUtils
	{
		/// <summary>Loop wraps, PingPong goes back and forth, any other mode clamps.</summary>
		public static float WrapValue(float value, float start, float end, WrapMode mode)
		{
			float range = end - start, offset = value - start;
			switch (mode)
			{
				case WrapMode.Loop:
					return start + (offset % range + range) % range;
				case WrapMode.PingPong:
					float phase = (offset % (2 * range) + 2 * range) % (2 * range);
					return start + (phase <= range ? phase : 2 * range - phase);
				default:
					return Mathf.Clamp(value, start, end);
			}
		}
	}
}
