using System;
using UnityEngine;

namespace FUtilityMethod
{
    /// <summary>
    /// Once started, gives the setter centerValue moved by up to shakeAmplitude either way at every
    /// frame, until stopped. Both values can be tweened meanwhile.
    /// </summary>
    public class ShakeFloatUtil
    {
        protected Action<float> _setter;
        protected float _centerValue;
        protected float _shakeAmplitude;

        public ShakeFloatUtil(Action<float> setter)
        {
            _setter = setter;
        }

        public float centerValue
        {
            get { return _centerValue; }
            set { _centerValue = value; }
        }

        public float shakeAmplitude
        {
            get { return _shakeAmplitude; }
            set { _shakeAmplitude = value; }
        }

        public void Go()
        {
            Futile.instance.SignalUpdate += HandleUpdate;
        }

        public void Stop()
        {
            Futile.instance.SignalUpdate -= HandleUpdate;
        }

        protected void HandleUpdate()
        {
            _setter(_centerValue + UnityEngine.Random.Range(-_shakeAmplitude, _shakeAmplitude));
        }
    }
}
