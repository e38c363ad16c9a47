/*
 * Builds the player prefab in code. A root holds a rig with a PullSnake component, and an
 * orthographic camera tagged "PlayerCamera" sits under the rig. A sibling snake body carries
 * physics, a trail and death particles. The camera follows the rig rather than the snake, and the
 * snake's drag and bound settings are sized to the camera's view width.
 */
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CameraComponents;
using SnakeVsColors.Runtime.Data;
using UnityEngine;

namespace Play
{
    // The prefab "Players/DefaultPlayer": the rig pulled upward with the camera under it, and the snake beside it.
    public static class Player
    {
        public static GameObject Build()
        {
            var root = new GameObject("DefaultPlayer");
            var rig = Parts.Obj("Rig", root.transform).AddComponent<PullSnake>();

            var view = Parts.Obj("Camera", rig.transform);
            // 4 units above the rig and 10 back on z, so sprites at z = 0 lie in front of the
            // camera.
            view.transform.localPosition = new Vector3(0f, 4f, -10f);
            view.tag = "PlayerCamera";
            var camera = view.AddComponent<Camera>();
            camera.orthographic = true;
            // Orthographic size 8 is half the view height, giving 16 units; on GameHost's 1080 x
            // 1920 screen the width is 16 × 1080 / 1920 = 9 units.
            camera.orthographicSize = 8f;
            var shake = view.AddComponent<CameraShake>();
            shake.RangeX = new Interval(-0.2f, 0.2f);
            shake.RangeY = new Interval(-0.2f, 0.2f);
            shake.Duration = 0.3f;
            shake.ShakeDelay = 0.02f;

            var body = Parts.Obj("Snake", root.transform);
            body.AddComponent<SpriteRenderer>();
            // Zero gravity, so the physics engine never pulls the body down.
            body.AddComponent<Rigidbody2D>().gravityScale = 0f;
            body.AddComponent<CircleCollider2D>();
            var snake = body.AddComponent<Snake>();
            snake.Head = body.transform;
            snake.Particles = Parts.Obj("Trail", body.transform).AddComponent<ParticleSystem>();
            snake.deathParticlesGO = Parts.Obj("DeathParticles", body.transform);
            var burst = snake.deathParticlesGO.AddComponent<ParticleSystem>().main;
            burst.duration = 1f;
            // The death particle object starts inactive.
            snake.deathParticlesGO.SetActive(false);
            // A drag across the whole screen moves the snake across the camera's 9 units.
            snake.DragMultiplier = 9f;
            snake.LerpMultiplier = 10f;
            // ±4.5 is half the 9-unit view width, keeping the snake within the camera's edges.
            snake.Bounds = new Interval(-4.5f, 4.5f);
            return root;
        }
    }
}
