// Plain stand-in of part of the Unity engine: Camera rays, renderers, materials, textures and sprites; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => Engine.FindAll(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
        public int pixelWidth => Engine.ScreenWidth;
        public int pixelHeight => Engine.ScreenHeight;

        // Pinhole model: the screen spans the field of view vertically at distance 1 in front of the camera.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((p.x / pixelWidth * 2 - 1) * tanHalf * pixelWidth / pixelHeight, (p.y / pixelHeight * 2 - 1) * tanHalf, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetPositions(Vector3[] positions) { if (positions.Length > points.Length) Array.Resize(ref points, positions.Length); Array.Copy(positions, points, positions.Length); }
    }

    // Nothing is drawn, so nothing reads what a material is given.
    public class Material : Object
    {
        public void SetFloat(string n, float v) { }
        public void SetColor(string n, Color v) { }
        public void SetTexture(string n, Texture v) { }
    }

    public enum RenderTextureFormat { ARGB32 }

    public class Texture : Object { }

    public sealed class Texture2D : Texture { }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture { name = "TempBuffer" };
        public static void ReleaseTemporary(RenderTexture temp) { }
        public void DiscardContents() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public sealed class Sprite : Object { }
}
