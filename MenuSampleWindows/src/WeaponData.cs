/*
 * Declares whether a weapon fires once per trigger pull or keeps firing. It also defines a struct
 * of public fields describing one weapon: ammo and damage, fire timing, zoom, accuracy and recoil,
 * rumble, timings, cost, sound, and model and muzzle offsets. As a struct it is copied by value,
 * so changing a field on a copy, such as the current ammo counts, leaves the original unchanged.
 * Nothing shown here reads or checks these values.
 */
using Microsoft.Xna.Framework;

namespace Menu_Sample_Windows
{
    public enum WeaponFireType { SemiAuto, FullAuto }

    public struct WeaponData
    {
        //Ammo Values
        public Player.WeaponType _weaponType;
        public int _magazineSize;
        public int _currentCarryAmmo;
        public int _currentClipAmmo;
        public int _bulletsPerShot;
        public int _scansPerBullet;
        public float _maxDamage;
        public float _minDamage;
        public float _maxDamageRange;
        public float _minDamageRange;
        public float _penatrationFactor;
        public float _deathForce;

        //Fire Delay Settings
        public WeaponFireType _firingType;
        public int _fireRate;
        public int _fireTime;

        //Zoom Settings
        public float _zoomMax;
        public float _zoomMin;
        public float _zoomRate;

        //Accuracy Settings
        public float _minHipFireRadius;
        public float _maxHipFireRadius;
        public float _hipFireSpreadPerFiring;
        public float _hipFireResetSpeed;
        public float _kickDecayRate;
        public float _centreSpeed;
        public int _xRecoilMin;
        public int _xRecoilMax;
        public int _yRecoilMin;
        public int _yRecoilMax;

        //Rumble Setting
        public float _rumbleTime;
        public float _bigRumble;
        public float _littleRumble;

        public int _adsTime;
        public int _swapTime;
        public int _reloadTime;

        //Game Settings
        public int _weaponCost;
        public int _bulletCost;
        public string _name;

        //Sound Settings
        public int _gunFirePitchMin;
        public int _gunFirePitchMax;
        public int _gunFireVolumeMax;
        public int _gunFireVolumeMin;

        //Transform Settings
        public Vector3 _offset;
        public Vector3 _muzzleOffset;
        public float _muzzleFlashSize;
        public bool _muzzleRandomAngle;
    }
}
