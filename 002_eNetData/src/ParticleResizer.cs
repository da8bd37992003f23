/*
 * Rescales a particle effect to match the screen's aspect ratio. It works on the first
 * ParticleSystem, legacy ParticleEmitter, ParticleAnimator and TrailRenderer found under the
 * object. Awake finds each component, records whether its GameObject was active, switches it off,
 * saves the authored sizes, speeds and forces, and then runs Update once. Update recomputes the
 * factor every frame. Only when the factor changes does it scale the saved values, optionally
 * scale the transform, and restore each GameObject's recorded active state. Because scaling always
 * starts from the saved values, repeated changes never compound.
 */
using UnityEngine;

public class ParticleResizer : MonoBehaviour {
    public bool IsAlsoScaleGameobject = true;
    public bool IsSetRenderQueue = false;
    public int renderQueue = 0;

    /// <summary>
    /// This starts at 0, so the first Update with a positive factor always applies the scale.
    /// </summary>
    private float _prevScale = 0f;
    private float _scale = 1f;

    private ParticleSystem _particleSystem = null;
    /// <summary>
    /// These record whether each component's GameObject was active before GetComs switched it off;
    /// SetActive restores these states after scaling.
    /// </summary>
    private bool IsDefaultActive_ParticleSystem = true;
    private float _startSpeed = 0f;
    private float _startSize = 0f;
    private float _gravityModifier = 0f;

    private ParticleEmitter _particleEmitter = null;
    private bool IsDefaultActive_ParticleEmitter = true;
    private float _minSize = 0f;
    private float _maxSize = 0f;
    private Vector3 _worldVelocity = new Vector3();
    private Vector3 _localVelocity = new Vector3();
    private Vector3 _rndVelocity = new Vector3();
    
    private ParticleAnimator _particleAnimator = null;
    private bool IsDefaultActive_ParticleAnimator = true;
    Vector3 _force = new Vector3();
    Vector3 _rndForce = new Vector3();
    
    private TrailRenderer _trailRenderer = null ;
    private bool IsDefaultActive_TrailRenderer = true;
    private float _startWidth = 0f;
    private float _endWidth = 0f;

    private void Awake() {
        // GetComs switches the components off, and they come back on only through SetActive inside
        // Update, so none is active before its values are scaled.
        GetComs();
        SaveOriginalValue();
        this.Update();
    }

    private void Start() {
        if( IsSetRenderQueue ) {
            SetRenderQueue(renderQueue);
        }
    }

    /// <summary>
    /// Nothing changes when no ParticleSystem was found, even if other renderers exist under this
    /// object.
    /// </summary>
    void SetRenderQueue(int value) {
        // ParticleSystem의 모든 자식들에게 적용.
        if (_particleSystem != null) {
            // Reading Renderer.material gives each renderer its own material instance, so the
            // queue change does not touch shared materials.
            Renderer[] rs = _particleSystem.GetComponentsInChildren<Renderer>();
            for(int i = 0; i < rs.Length; i++) {
                rs[i].material.renderQueue = value;
            }

            // 조정대상 최상위 Root 자신에게 적용.
            Renderer[] renders = base.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renders.Length; i++) {
                renders[i].material.renderQueue = value;
            }
        }
    }

    private void SetActive() {
        SetActive_ParticleSystem(IsDefaultActive_ParticleSystem);
        SetActive_ParticleEmitter(IsDefaultActive_ParticleEmitter);
        SetActive_ParticleAnimator(IsDefaultActive_ParticleAnimator);
        SetActive_TrailRenderer(IsDefaultActive_TrailRenderer);
    }

    private void SetActive_ParticleSystem(bool value) {
        if (_particleSystem != null) {
            _particleSystem.gameObject.SetActive(value);
        }
    }

    private void SetActive_ParticleEmitter(bool value) {
        if (_particleEmitter != null) {
            _particleEmitter.gameObject.SetActive(value);
        }
    }

    private void SetActive_ParticleAnimator(bool value) {
        if (_particleAnimator != null) {
            _particleAnimator.gameObject.SetActive(value);
        }
    }

    private void SetActive_TrailRenderer(bool value) {
        if (_trailRenderer != null) {
            _trailRenderer.gameObject.SetActive(value);
        }
    }

    private void Update() {
        _scale = GetScale();
        
        // Skips the work when the factor is unchanged or not positive, so scaled values and active
        // states are written only when the aspect ratio actually changes.
        if (_scale > 0f && _prevScale != _scale) {
            _prevScale = _scale;

            if (IsAlsoScaleGameobject == true) {
                // Sets all three axes, z included, in addition to the per-component scaling below.
                transform.localScale = new Vector3(_scale, _scale, _scale);
            }

            Update_ScaleParticleSystemValue(_scale);
            Update_ScaleParticleEmitterValue(_scale);
            Update_ScaleParticleAnimator(_scale);
            Update_ScaleTrailRenderers(_scale);

            // Restores the states recorded in Awake, so an effect switched on or off elsewhere
            // since then is reset on every scale change.
            SetActive();
        }
    }

    /// <summary>
    /// Divides the current width-to-height ratio by the fixed height-to-width ratio 1280/720, about
    /// 1.778. Example: a 1080 by 1920 screen gives 0.5625 / 1.778, about 0.316, while a 1920 by
    /// 1080 screen gives 1.778 / 1.778 = 1.
    /// </summary>
    private float GetScale() {
        float width = 720f;
        float height = 1280f;
        float baseValue = height / width;
        float value = (float)Screen.width / (float)Screen.height;
        return (value / baseValue);
    }

    private void GetComs() {
        // Each lookup takes only the first match in a depth-first search, so a second
        // ParticleSystem under the object is neither scaled nor toggled.
        _particleSystem = base.GetComponentInChildren<ParticleSystem>();
        if (_particleSystem != null) {
            IsDefaultActive_ParticleSystem = _particleSystem.gameObject.activeSelf;
            _particleSystem.gameObject.SetActive(false);   
        }
        
        _particleEmitter = base.GetComponentInChildren<ParticleEmitter>();
        if (_particleEmitter != null) {
            IsDefaultActive_ParticleEmitter = _particleEmitter.gameObject.activeSelf;
            _particleEmitter.gameObject.SetActive(false);
        }
        
        _particleAnimator = base.GetComponentInChildren<ParticleAnimator>();
        if (_particleAnimator != null) {
            IsDefaultActive_ParticleAnimator = _particleAnimator.gameObject.activeSelf;
            _particleAnimator.gameObject.SetActive(false);
        }

        _trailRenderer = base.GetComponentInChildren<TrailRenderer>();
        if (_trailRenderer != null) {
            IsDefaultActive_TrailRenderer = _trailRenderer.gameObject.activeSelf;
            _trailRenderer.gameObject.SetActive(false);
        }
    }

    private void SaveOriginalValue() {
        SaveParticleSystemValue();
        SaveParticleEmitterValue();
        SaveParticleAnimatorValue();
        SaveTrailRendererValue();
    }

    /// <summary>
    /// Originals are saved once in Awake, so any change made to these properties later is
    /// overwritten at the next scale change.
    /// </summary>
    private void SaveParticleSystemValue() {
        if (_particleSystem != null) {
            _startSpeed = _particleSystem.startSpeed;
            _startSize = _particleSystem.startSize;
            _gravityModifier = _particleSystem.gravityModifier;
        }
    }

    private void SaveParticleEmitterValue() {
        if (_particleEmitter != null) {
            _minSize = _particleEmitter.minSize;
            _maxSize = _particleEmitter.maxSize;
            _worldVelocity = _particleEmitter.worldVelocity;
            _localVelocity = _particleEmitter.localVelocity;
            _rndVelocity = _particleEmitter.rndVelocity;
        }
    }

    private void SaveParticleAnimatorValue() {
        if (_particleAnimator != null) {
            _force = _particleAnimator.force;
            _rndForce = _particleAnimator.rndForce;
        }
    }

    private void SaveTrailRendererValue() {
        if (_trailRenderer != null) {
            _startWidth = _trailRenderer.startWidth;
            _endWidth = _trailRenderer.endWidth;
        }
    }

    private void Update_ScaleParticleSystemValue(float scaleFactor) {
        if (_particleSystem != null) {
            _particleSystem.startSpeed = _startSpeed * scaleFactor;
            _particleSystem.startSize = _startSize * scaleFactor;
            _particleSystem.gravityModifier = _gravityModifier * scaleFactor;
        }
    }

    private void Update_ScaleParticleEmitterValue(float scaleFactor) {
        if (_particleEmitter != null) {
            _particleEmitter.minSize = _minSize * scaleFactor;
            _particleEmitter.maxSize = _maxSize * scaleFactor;
            _particleEmitter.worldVelocity = _worldVelocity * scaleFactor;
            _particleEmitter.localVelocity = _localVelocity * scaleFactor;
            _particleEmitter.rndVelocity = _rndVelocity * scaleFactor;
        }
    }

    private void Update_ScaleParticleAnimator(float scaleFactor) {
        if (_particleAnimator != null) {
            _particleAnimator.force = _force * scaleFactor;
            _particleAnimator.rndForce = _rndForce * scaleFactor;
        }
    }

    private void Update_ScaleTrailRenderers(float scaleFactor) {
        if (_trailRenderer != null) {
            _trailRenderer.startWidth = _startWidth * scaleFactor;
            _trailRenderer.endWidth = _endWidth * scaleFactor;
        }
    }
}
