// Stand-in for the Unity engine: Camera, Renderer, Material, Shader, textures, Collider, Physics, Screen and Input.
using System;
using System.Buffers.Binary;

namespace UnityEngine;

public enum ScreenOrientation
{
    Portrait,
    PortraitUpsideDown,
    LandscapeLeft,
    LandscapeRight,
    AutoRotation
}

public enum DeviceOrientation
{
    Unknown,
    Portrait,
    PortraitUpsideDown,
    LandscapeLeft,
    LandscapeRight,
    FaceUp,
    FaceDown
}

public class Camera : Behaviour
{
    public static Camera main => Host.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled)?.GetComponent<Camera>();

    /// <summary>Plain: from the camera's position moved by (x, y), straight along Vector3.forward.</summary>
    public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0f), Vector3.forward);
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
}

public class Collider : Component
{
    public Vector3 size = Vector3.one;
    public bool enabled = true;
}

public static class Physics
{
    /// <summary>The nearest collider ahead (by z) whose box around its position holds the ray origin's x and y.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = default;
        float nearest = float.MaxValue;
        foreach (GameObject go in Host.objects)
        {
            foreach (Collider c in go.activeInHierarchy ? go.GetComponents<Collider>() : new Collider[0])
            {
                Vector3 p = c.transform.position;
                float distance = p.z - ray.origin.z;
                if (c.enabled && distance >= 0f && distance < nearest && Math.Abs(ray.origin.x - p.x) <= c.size.x / 2f && Math.Abs(ray.origin.y - p.y) <= c.size.y / 2f)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                }
            }
        }
        return hitInfo.collider is not null;
    }
}

public class Renderer : Component
{
    /// <summary>
    /// This is a plain field, so every reader shares the same instance; in Unity, reading
    /// renderer.material makes a copy for that renderer.
    /// </summary>
    public Material material;
    public bool enabled = true;
}

public class Material : Object
{
    public Material(Shader shader) => this.shader = shader;

    public Material(Material source) => (name, shader, mainTexture) = (source.name, source.shader, source.mainTexture);

    public Shader shader { get; set; }

    public Texture mainTexture { get; set; }
}

public sealed class Shader : Object
{
    /// <summary>
    /// This always gives a new Shader with the requested name; Unity returns null when no shader
    /// has that name.
    /// </summary>
    public static Shader Find(string name) => new Shader { name = name };
}

public class Texture : Object
{
    public int width { get; internal set; }

    public int height { get; internal set; }
}

public class Texture2D : Texture
{
    byte[] data = new byte[0];

    public Texture2D(int width, int height) => (this.width, this.height) = (width, height);

    /// <summary>
    /// This always returns true and reads only width and height from a PNG header, decoding no
    /// pixels; Unity decodes PNG or JPG data and returns false when it cannot.
    /// </summary>
    public bool LoadImage(byte[] data)
    {
        this.data = data;
        if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
        {
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
        }
        return true;
    }
}

public static class Screen
{
    public static bool fullScreen { get; set; }

    public static ScreenOrientation orientation { get; set; }

    public static int sleepTimeout { get; set; }
}

public enum TouchPhase
{
    Began,
    Stationary,
    Ended
}

public struct Touch
{
    public Vector2 position { get; set; }

    public TouchPhase phase { get; set; }
}

public static class Input
{
    internal static bool clicked;

    public static DeviceOrientation deviceOrientation { get; set; }

    public static Vector3 mousePosition { get; internal set; }

    public static Touch[] touches { get; set; } = new Touch[0];

    public static int touchCount => touches.Length;

    /// <summary>True during the frame after Host.Click, for button 0.</summary>
    public static bool GetMouseButtonUp(int button) => button == 0 && clicked;
}
