// Stand-in for the Unity engine, not Unity: camera, ray casts on spheres, a flat floor, audio.
using System;
using System.Linq;

namespace UnityEngine
{
  public class Camera : Behaviour
  {
    public static Camera main => Object.all.OfType<Camera>().FirstOrDefault();
  }

  public class Collider : Component { }

  public class SphereCollider : Collider
  {
    public float radius = 0.5f; // around the transform's position
  }

  public struct RaycastHit
  {
    public Collider collider { get; internal set; }
  }

  public static class Physics
  {
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    // the nearest sphere of an active object that the ray meets within maxDistance; a ray that
    // starts inside a sphere does not hit it
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
      hitInfo = default;
      Vector3 d = direction;
      d.Normalize();
      float nearest = maxDistance;
      foreach (var sphere in Object.all.OfType<SphereCollider>().Where(s => s.gameObject.active))
      {
        Vector3 o = origin - sphere.transform.position;
        float b = Vector3.Dot(o, d), c = o.sqrMagnitude - sphere.radius * sphere.radius, disc = b * b - c;
        if (c <= 0f || disc < 0f) continue;
        float t = -b - MathF.Sqrt(disc);
        if (t >= 0f && t <= nearest) { nearest = t; hitInfo.collider = sphere; }
      }
      return hitInfo.collider != null;
    }
  }

  public class CharacterController : Collider
  {
    public bool isGrounded { get; private set; }
    public Vector3 velocity { get; private set; }

    // moves the transform, its y being the feet, and stops on the floor, the plane y = 0
    public void Move(Vector3 motion)
    {
      Vector3 from = transform.position, to = from + motion;
      isGrounded = to.y <= 0f;
      if (isGrounded) to.y = 0f;
      transform.position = to;
      velocity = (to - from) * (1f / Time.deltaTime);
    }
  }

  // a blank placeholder: a name and a length, no samples
  public class AudioClip : Object
  {
    public float length;
  }

  // stands in for the sound device: playing prints the clip's name
  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    public void Play() => PlayOneShot(clip);
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("[audio] " + clip.name);
  }
}
