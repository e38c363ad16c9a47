/*
 * Controls the player snake. Awake caches the camera tagged PlayerCamera, the renderer and the
 * rigidbody and creates the Died event. Initialize then resolves the speed from the game design
 * settings, hooks the drag input and ramps VerticalSpeed up from zero. Dragging only changes
 * NextPositionX, while UpdatePosition, called from outside with a target height, eases the body
 * toward that X and Y on each physics step. Kill, Revive and PutToSleep switch the lifecycle, and
 * both movement paths do nothing unless the snake is Alive.
 */
using System;
using System.Collections;
using Code.HyperCasualCore.Runtime.Extensions.CameraExtensions;
using HyperCasualCore.Runtime.EventData;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using TouchArea = HyperCasualCore.Runtime.Components.InputComponents.TouchArea;

namespace SnakeVsColors.Runtime.Component.SnakeComponents
{
    public class Snake : MonoBehaviour
    {
        // Properties
        // -----------------------------

        public static Snake Instance { get; private set; }
        
        /// <summary>
        /// Created in Awake, so listeners can only attach after Awake. Kill sends it with the
        /// obstacle, or with null when PullSnake kills the snake for distance.
        /// </summary>
        public HyperCasualCore.Runtime.Data.Event<SnakeDeathArgs> Died;
        
        public ColorStateType StateType => State.Type;

        public TouchArea TouchArea { get; private set; }
        
        public Camera CameraRef { get; private set; }

        public SpriteRenderer Renderer { get; private set; }

        public Rigidbody2D Body { get; private set; }
        
        /// <summary>
        /// Horizontal world target: HandleDrag accumulates and clamps it, UpdatePosition eases
        /// toward it, and Revive resets it to 0.
        /// </summary>
        public float NextPositionX { get; private set; }
        
        public SnakeLifecycle Lifecycle { get; private set; }


        // Non Serialized Fields
        // --------------------------

        public bool Invulnerable;
        public Transform Head;
        public ParticleSystem Particles;
        public GameObject deathParticlesGO;

        // The movement speed type.
        // Used to check final speed on the GameDesign Configuration
        public SpeedType Speed;

        /// <summary>
        /// PullSnake reads this as its climb rate, so zeroing it here also stops the pull.
        /// </summary>
        public float VerticalSpeed;
        /// <summary>
        /// Scales the drag delta, normalised to screen size, into world units.
        /// </summary>
        public float DragMultiplier;
        /// <summary>
        /// Rate per second at which the remaining X gap is closed in UpdatePosition.
        /// </summary>
        public float LerpMultiplier;
        
        public Interval Bounds;
        
        public ColorState State;

        #region Methods

        // Public
        // -----------------------------

        public Snake Initialize(SpeedType speed)
        {
            Speed = speed;
            Lifecycle = SnakeLifecycle.Alive;

            // Calculate Speed based on upgrade progress
            VerticalSpeed = GameDesign.Instance.SnakeSpeed.GetSpeed(speed);
            
            TouchArea = FindObjectOfType<TouchArea>();
            // FindObjectOfType returns null when no TouchArea exists, and this line then fails
            // with a null reference.
            TouchArea.Events.UnityDragging.Call(HandleDrag);

            // The tween overwrites VerticalSpeed from 0 up to the configured value over 0.3
            // seconds, so the snake accelerates instead of starting at full speed.
            LeanTween.value(0f, VerticalSpeed, 0.3f).setOnUpdate(value => {
                VerticalSpeed = value;
            });
            
            return this;
        }
        
        public Snake Revive(Segment segment)
        {
            Lifecycle = SnakeLifecycle.Alive;
            NextPositionX = 0f;

            // Teleport the snake to this point
            Head.SetGlobalPositionX(0).SetGlobalPositionY(segment.transform.position.y - segment.ExtraReviveOffset);
            
            return this;
        }

        public Snake TriggerTimedInvulnerability()
        {
            // Disable all solid collision while reviving
            GetComponent<CircleCollider2D>().enabled = false;
            
            // The coroutine turns the collider back on after 0.3 seconds.
            StartCoroutine(Invulnerability());
            
            return this;
        }
        
        // Helper for the run completion flow
        public Snake PutToSleep()
        {
            // Zeroing both multipliers also stops drag and horizontal easing, not just the climb.
            Lifecycle = SnakeLifecycle.Sleeping;
            VerticalSpeed = 0;
            LerpMultiplier = 0;
            DragMultiplier = 0;
            return this;
        }

        public Snake Kill(Solid obstacle)
        {
           // Only the Invulnerable flag blocks death here; the lifecycle stays as it was and Died
           // is not sent.
           if(Invulnerable) return this;
           
            Lifecycle = SnakeLifecycle.Dead;
            
            Died.Send(new SnakeDeathArgs(obstacle));

            ActivateDeathParticles();
           
            return this;
        }

        public Snake ChangeState(ColorStateType value)
        {
            // The state lookup, the sprite tint and the particle colour are all updated together,
            // so StateType reflects the new value immediately.
            State = ColorMap.Instance.GetState(value);
            Renderer.color = State.Color;
            
            UpdateParticleColor();
            
            return this;
        }
        
        
        public void UpdatePosition(float target_y)
        {
            var delta_time = Time.fixedDeltaTime;
            
            // Any lifecycle other than Alive leaves the body where it is.
            if (Lifecycle != SnakeLifecycle.Alive) return;

            // X eases at LerpMultiplier per second and Y at a fixed 3 per second, e.g. with a 0.02
            // s step and LerpMultiplier 10, X closes 20% of its gap per step and Y closes 6%.
            var next_position_x = Mathf.Lerp(transform.position.x, NextPositionX, LerpMultiplier * delta_time);
            var next_position_y = Mathf.Lerp(Body.position.y, target_y, delta_time * 3f);
           
            var next_position = new Vector2(next_position_x, next_position_y);
            
            Body.MovePosition(next_position);
        }


        // Private
        // -----------------------------
        
        private void OnCollisionEnter2D(Collision2D other)
        {
            // Colliders without a Solid are ignored, and the solid decides what happens to the
            // snake.
            var solid = other.collider.GetComponent<Solid>();
            if (solid == null) return;
            
            solid.HandleSnake(this);
        }

        private void HandleDrag(object sender, TouchPointerArgs args)
        {
            if (Lifecycle != SnakeLifecycle.Alive) return;
            
            var resolution = new Vector2(Screen.width, Screen.height);
            var data = args.Data;
            var position_delta = data.delta;

            // Dividing by the screen size makes a full-width swipe worth 1 before DragMultiplier,
            // e.g. 108 px on a 1080 px screen with a multiplier of 20 adds 2 world units. Only X
            // is used.
            position_delta.x /= resolution.x;
            position_delta.y /= resolution.y;
            
            position_delta *= DragMultiplier;

            var bounds = CameraRef.OrthographicBounds();
            
            // The clamp keeps the target inside the camera's visible width even when swipes
            // accumulate.
            NextPositionX = Mathf.Clamp(NextPositionX + position_delta.x, bounds.min.x, bounds.max.x);
        }
        
        private void Awake()
        {
            Died = new HyperCasualCore.Runtime.Data.Event<SnakeDeathArgs>(this);
            Instance = this;
            // FindGameObjectWithTag returns null when no object carries the tag, so the scene must
            // have a PlayerCamera.
            CameraRef = GameObject.FindGameObjectWithTag("PlayerCamera").GetComponent<Camera>();
            Renderer = GetComponent<SpriteRenderer>();
            Body = GetComponent<Rigidbody2D>();
        }
        
        
        private void UpdateParticleColor()
        {
            GradientColorKey[] colorKey;
            GradientAlphaKey[] alphaKey;
 
            // Two keys with the same colour and full alpha give a solid tint across each
            // particle's lifetime.
            var gradient = new Gradient();
 
            // Use the state color over the whole gradient
            colorKey = new GradientColorKey[2];
            colorKey[0].color = State.Color;
            colorKey[0].time = 0.0f;
            colorKey[1].color = State.Color;
            colorKey[1].time = 1.0f;
 
            // Keep the alpha fully opaque
            alphaKey = new GradientAlphaKey[2];
            alphaKey[0].alpha = 1.0f;
            alphaKey[0].time = 0.0f;
            alphaKey[1].alpha = 1.0f;
            alphaKey[1].time = 1.0f;
 
            gradient.SetKeys(colorKey, alphaKey);
            // MainModule is a struct view, and assigning through it still updates the particle
            // system.
            ParticleSystem.MainModule main = Particles.main;
            main.startColor = gradient;
        }
        
        private void ActivateDeathParticles()
        {
            var particle = Instantiate(deathParticlesGO);
            
            particle.transform.position = Head.position;
            particle.SetActive(true);
            
            // The copy removes itself once the main module's duration has elapsed.
            Destroy(particle.gameObject, particle.GetComponent<ParticleSystem>().main.duration);
        }
        
        private IEnumerator Invulnerability()
        {
            yield return new WaitForSeconds(0.3f);
            GetComponent<CircleCollider2D>().enabled = true;
        }

        #endregion
    }
}
