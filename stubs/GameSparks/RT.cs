// Stand-in for the GameSparks real-time SDK's data: vectors stored by index.
using System.Collections.Generic;

namespace GameSparks.RT
{
    public struct RTVector
    {
        public float? x, y, z, w;

        public RTVector(float x, float y) : this() { this.x = x; this.y = y; }
        public RTVector(float x, float y, float z) : this(x, y) { this.z = z; }
        public RTVector(float x, float y, float z, float w) : this(x, y, z) { this.w = w; }
    }

    /// <summary>
    /// Holds only vectors in this stub; the SDK's RTData also stores numbers, strings and nested
    /// data by index.
    /// </summary>
    public class RTData
    {
        readonly Dictionary<uint, RTVector> vectors = new Dictionary<uint, RTVector>();

        public RTData SetRTVector(uint index, RTVector value) { vectors[index] = value; return this; }

        public RTVector? GetRTVector(uint index) => vectors.TryGetValue(index, out RTVector v) ? v : null;
    }
}
