// Unity engine stand-in: renderers, materials, animators, particles and cameras are plain holders of what the
// game's scripts set and read; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Vector2 mainTextureScale { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return floats.TryGetValue(propertyName, out value) ? value : 0f;
        }
    }

    public class Renderer : Component
    {
        private Material mMaterial;

        public Material material
        {
            get { return mMaterial ?? (mMaterial = new Material()); }
            set { mMaterial = value; }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        private AnimatorStateInfo state;

        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            // The state switches at once and transitionDuration and layer are ignored, so
            // GetCurrentAnimatorStateInfo returns the new state with the given normalizedTime,
            // which nothing here advances; Unity blends over the duration on the given layer.
            state = new AnimatorStateInfo { stateName = stateName, normalizedTime = normalizedTime };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state;
        }
    }

    // As in Unity, a particle system comes with its renderer.
    [RequireComponent(typeof(Renderer))]
    public class ParticleSystem : Component
    {
        private Particle[] alive = new Particle[0];

        public int maxParticles { get; set; } = 1000;

        public struct Particle
        {
            public float startLifetime { get; set; }
            // The time the particle has left to live.
            public float lifetime { get; set; }
        }

        public void SetParticles(Particle[] particles, int size)
        {
            alive = particles.Take(Math.Min(size, maxParticles)).ToArray();
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(alive.Length, particles.Length);
            Array.Copy(alive, particles, n);
            return n;
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera in an active object.
        public static Camera main
        {
            // No tag is checked here; Unity's Camera.main returns the first enabled camera tagged
            // MainCamera.
            get { return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size { get; set; }
    }
}
