// Stands in for the Unity engine: its vector, rotation, matrix, colour and shape values.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float theX, float theY) { x = theX; y = theY; }

		public static Vector2 zero => new Vector2(0, 0);

		public static implicit operator Vector3(Vector2 theVector) => new Vector3(theVector.x, theVector.y, 0);
		public static implicit operator Vector2(Vector3 theVector) => new Vector2(theVector.x, theVector.y);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float theX, float theY, float theZ) { x = theX; y = theY; z = theZ; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => 1E-05f < magnitude ? this / magnitude : zero;

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		/// <summary>The unsigned angle in degrees, 0 to 180.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			var aDenominator = from.magnitude * to.magnitude;
			if (aDenominator < 1E-15f) return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / aDenominator, -1, 1)) * 180 / Math.PI);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float theX, float theY, float theZ, float theW) { x = theX; y = theY; z = theZ; w = theW; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Turns about z, then x, then y, as the engine does.</summary>
		public static Quaternion Euler(float theX, float theY, float theZ) => Axis(1, theY) * Axis(0, theX) * Axis(2, theZ);

		private static Quaternion Axis(int theAxis, float theDegrees)
		{
			var aHalf = theDegrees * Mathf.Deg2Rad * 0.5f;
			var aSin = (float)Math.Sin(aHalf);
			return new Quaternion(theAxis == 0 ? aSin : 0, theAxis == 1 ? aSin : 0, theAxis == 2 ? aSin : 0, (float)Math.Cos(aHalf));
		}

		public Vector3 eulerAngles
		{
			get
			{
				var aSinX = Math.Clamp(2 * (w * x - y * z), -1, 1);
				double aX = Math.Asin(aSinX), aY, aZ;
				if (Math.Abs(aSinX) < 0.9999f)
				{
					aY = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					aZ = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					aY = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					aZ = 0;
				}
				return new Vector3(Degrees(aX), Degrees(aY), Degrees(aZ));
			}
		}

		private static float Degrees(double theRadians)
		{
			var aDegrees = (float)(theRadians * 180 / Math.PI) % 360;
			return aDegrees < 0 ? aDegrees + 360 : aDegrees;
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var aAxis = new Vector3(q.x, q.y, q.z);
			var aTurn = 2 * Vector3.Cross(aAxis, v);
			return v + q.w * aTurn + Vector3.Cross(aAxis, aTurn);
		}
	}

	/// <summary>Row-major 4 x 4 matrix; only affine use.</summary>
	public struct Matrix4x4
	{
		private float[] itsCells;

		/// <summary>
		/// A matrix with no cells reads as identity, so default(Matrix4x4) is the identity here,
		/// unlike Unity, where a default matrix is all zeros.
		/// </summary>
		private float Cell(int theRow, int theColumn) => itsCells == null ? (theRow == theColumn ? 1 : 0) : itsCells[theRow * 4 + theColumn];

		public static Matrix4x4 identity => new Matrix4x4();

		public static Matrix4x4 TRS(Vector3 thePosition, Quaternion theRotation, Vector3 theScale)
		{
			var aX = theRotation * Vector3.right * theScale.x;
			var aY = theRotation * Vector3.up * theScale.y;
			var aZ = theRotation * Vector3.forward * theScale.z;
			return new Matrix4x4 { itsCells = new[] { aX.x, aY.x, aZ.x, thePosition.x, aX.y, aY.y, aZ.y, thePosition.y, aX.z, aY.z, aZ.z, thePosition.z, 0, 0, 0, 1 } };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			var aCells = new float[16];
			for (var aRow = 0; aRow < 4; ++aRow)
				for (var aColumn = 0; aColumn < 4; ++aColumn)
					for (var aStep = 0; aStep < 4; ++aStep) aCells[aRow * 4 + aColumn] += a.Cell(aRow, aStep) * b.Cell(aStep, aColumn);
			return new Matrix4x4 { itsCells = aCells };
		}

		public Vector3 MultiplyPoint3x4(Vector3 thePoint) => new Vector3(
			Cell(0, 0) * thePoint.x + Cell(0, 1) * thePoint.y + Cell(0, 2) * thePoint.z + Cell(0, 3),
			Cell(1, 0) * thePoint.x + Cell(1, 1) * thePoint.y + Cell(1, 2) * thePoint.z + Cell(1, 3),
			Cell(2, 0) * thePoint.x + Cell(2, 1) * thePoint.y + Cell(2, 2) * thePoint.z + Cell(2, 3));
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float theR, float theG, float theB, float theA) { r = theR; g = theG; b = theB; a = theA; }
		public Color(float theR, float theG, float theB) : this(theR, theG, theB, 1) { }

		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float theX, float theY, float theWidth, float theHeight) { x = theX; y = theY; width = theWidth; height = theHeight; }

		public bool Contains(Vector2 thePoint) => x <= thePoint.x && thePoint.x < x + width && y <= thePoint.y && thePoint.y < y + height;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 theOrigin, Vector3 theDirection) { origin = theOrigin; direction = theDirection.normalized; }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 theCenter, Vector3 theSize) { center = theCenter; extents = theSize * 0.5f; }

		public bool Contains(Vector3 thePoint) =>
			Math.Abs(thePoint.x - center.x) <= extents.x && Math.Abs(thePoint.y - center.y) <= extents.y && Math.Abs(thePoint.z - center.z) <= extents.z;

		/// <summary>Where the ray enters the box, from its origin; false when it misses or the box lies behind.</summary>
		public bool IntersectRay(Ray theRay, out float theDistance)
		{
			double aNear = double.NegativeInfinity, aFar = double.PositiveInfinity;
			float[] aOrigin = { theRay.origin.x, theRay.origin.y, theRay.origin.z }, aDirection = { theRay.direction.x, theRay.direction.y, theRay.direction.z };
			float[] aMin = { center.x - extents.x, center.y - extents.y, center.z - extents.z }, aMax = { center.x + extents.x, center.y + extents.y, center.z + extents.z };
			theDistance = 0;
			for (var aAxis = 0; aAxis < 3; ++aAxis)
			{
				if (Math.Abs(aDirection[aAxis]) < 1E-12)
				{
					if (aOrigin[aAxis] < aMin[aAxis] || aMax[aAxis] < aOrigin[aAxis]) return false;
					continue;
				}
				var aEnter = (aMin[aAxis] - aOrigin[aAxis]) / (double)aDirection[aAxis];
				var aExit = (aMax[aAxis] - aOrigin[aAxis]) / (double)aDirection[aAxis];
				aNear = Math.Max(aNear, Math.Min(aEnter, aExit));
				aFar = Math.Min(aFar, Math.Max(aEnter, aExit));
			}
			if (aFar < Math.Max(aNear, 0)) return false;
			theDistance = (float)Math.Max(aNear, 0);
			return true;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Infinity = float.PositiveInfinity;

		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Abs(float f) => Math.Abs(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Sign(float f) => f < 0 ? -1 : 1;
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	/// <summary>Seeded anew by each scene, so that every run repeats.</summary>
	public static class Random
	{
		internal static System.Random itsSource = new System.Random(1);

		/// <summary>
		/// The result never reaches theMax, because NextDouble stays below 1, unlike Unity's float
		/// Range, which can return the maximum.
		/// </summary>
		public static float Range(float theMin, float theMax) => theMin + (float)itsSource.NextDouble() * (theMax - theMin);

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 aPoint;
				do aPoint = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1)); while (1 < aPoint.magnitude);
				return aPoint;
			}
		}
	}
}
