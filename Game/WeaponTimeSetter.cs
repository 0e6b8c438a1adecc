/*
 * Applies one setting or reset to whichever of three TopDownEngine weapons are assigned, skipping
 * empty slots, so a single call can reach all of them. Each assigned weapon also logs the change.
 */
using UnityEngine;
using MoreMountains.TopDownEngine;

public class WeaponTimeSetter : MonoBehaviour
{
    [Tooltip("対象のChargeWeaponを指定してください")]
    public ChargeWeapon TargetChargeWeapon;

    [Tooltip("対象のProjectileWeaponを指定してください")]
    public ProjectileWeapon TargetProjectileWeapon;

    [Tooltip("対象のMeleeWeaponを指定してください")]
    public MeleeWeapon TargetMeleeWeapon;

    /// <summary>
    /// The same time goes to every assigned weapon; there is no per-weapon value.
    /// </summary>
    public void SetNewTimeBetweenUses(float time)
    {
        if (TargetChargeWeapon != null)
        {
            TargetChargeWeapon.TimeBetweenUses = time;
            Debug.Log($"ChargeWeaponのTimeBetweenUsesを{time}に設定しました。");
        }

        if (TargetProjectileWeapon != null)
        {
            TargetProjectileWeapon.TimeBetweenUses = time;
            Debug.Log($"ProjectileWeaponのTimeBetweenUsesを{time}に設定しました。");
        }

        if (TargetMeleeWeapon != null)
        {
            TargetMeleeWeapon.TimeBetweenUses = time;
            Debug.Log($"MeleeWeaponのTimeBetweenUsesを{time}に設定しました。");
        }
    }

    /// <summary>
    /// Calls ResetCoolTime on each assigned weapon, in the order charge, projectile, melee.
    /// </summary>
    public void ResetAllCoolTimes()
    {
        if (TargetChargeWeapon != null)
        {
            TargetChargeWeapon.ResetCoolTime();
            Debug.Log("ChargeWeapon のクールタイムをリセットしました。");
        }

        if (TargetProjectileWeapon != null)
        {
            TargetProjectileWeapon.ResetCoolTime();
            Debug.Log("ProjectileWeapon のクールタイムをリセットしました。");
        }

        if (TargetMeleeWeapon != null)
        {
            TargetMeleeWeapon.ResetCoolTime();
            Debug.Log("MeleeWeapon のクールタイムをリセットしました。");
        }
    }
}
