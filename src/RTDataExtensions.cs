/*
 * Extension methods that store Unity Vector2, Vector3 and Vector4 values in GameSparks RTData
 * slots as RTVector and read them back. Each setter writes the components and returns the same
 * RTData, so calls can chain. Each getter returns null when the slot holds no vector.
 */
using GameSparks.RT;
using UnityEngine;

public static class RTDataExtensions
{
    public static RTData SetVector2(this RTData data, uint index, Vector2 vector2)
    {
        data.SetRTVector(index, new RTVector(vector2.x, vector2.y));
        return data;
    }

    public static Vector2? GetVector2(this RTData data, uint index)
    {

        if (data.GetRTVector(index) != null)
        {
            RTVector rtVector3 = data.GetRTVector(index).Value;
            // Only x and y are read, so a vector stored with three or four components comes back
            // as its first two.
            return new Vector2(rtVector3.x.Value, rtVector3.y.Value);
        }
        else
        {
            return null;
        }
    }


    public static RTData SetVector3(this RTData data, uint index, Vector3 vector3)
    {
        data.SetRTVector(index, new RTVector(vector3.x, vector3.y, vector3.z));
        return data;
    }

    public static Vector3? GetVector3(this RTData data, uint index)
    {

        if (data.GetRTVector(index) != null)
        {
            RTVector rtVector3 = data.GetRTVector(index).Value;
            if (rtVector3.z == null)
            {
                return null;
            }

            // A missing z gives null above rather than a partial Vector3.
            return new Vector3(rtVector3.x.Value, rtVector3.y.Value, rtVector3.z.Value);
        }
        else
        {
            return null;
        }
    }


    public static RTData SetVector4(this RTData data, uint index, Vector4 vector4)
    {
        data.SetRTVector(index, new RTVector(vector4.x, vector4.y, vector4.z, vector4.w));
        return data;
    }

    public static Vector4? GetVector4(this RTData data, uint index)
    {

        if (data.GetRTVector(index) != null)
        {
            RTVector rtVector4 = data.GetRTVector(index).Value;
            // Only w is tested here before all four components are read.
            if (rtVector4.w == null)
            {
                return null;
            }
            return new Vector4(rtVector4.x.Value, rtVector4.y.Value, rtVector4.z.Value, rtVector4.w.Value);
        }
        else
        {
            return null;
        }
    }

}
