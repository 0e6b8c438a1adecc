// Stand-in for MoreMountains.TopDownEngine: CharacterInventory (weapon switching through AvailableWeaponsIDs), the weapons' cooldown, SoundManager; and the MoreMountains.Feedbacks namespace.
using System.Collections.Generic;
using MoreMountains.InventoryEngine;
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public class CharacterInventory : MonoBehaviour
    {
        public string PlayerID = "Player1";
        public Inventory MainInventory;
        public Inventory WeaponInventory;
        public List<string> AvailableWeaponsIDs;

        public void SwitchWeaponNext()
        {
            SwitchWeapon(1);
        }

        public void SwitchWeaponPrevious()
        {
            SwitchWeapon(-1);
        }

        /// <summary>
        /// Takes the ID after (or before) the equipped one in AvailableWeaponsIDs, wrapping round, and
        /// equips that weapon from MainInventory: it swaps places with the weapon in WeaponInventory's
        /// first slot. Nothing happens when the list is empty or MainInventory lacks the weapon.
        /// </summary>
        private void SwitchWeapon(int step)
        {
            int count = AvailableWeaponsIDs.Count;
            if (count == 0) return;
            InventoryItem equipped = WeaponInventory.Content[0];
            int index = InventoryItem.IsNull(equipped) ? -1 : AvailableWeaponsIDs.IndexOf(equipped.ItemID);
            string nextID = index < 0 ? AvailableWeaponsIDs[step > 0 ? 0 : count - 1] : AvailableWeaponsIDs[(index + step + count) % count];

            InventoryItem[] content = MainInventory.Content;
            for (int i = 0; i < content.Length; i++)
            {
                if (!InventoryItem.IsNull(content[i]) && content[i].ItemID == nextID)
                {
                    WeaponInventory.Content[0] = content[i];
                    content[i] = InventoryItem.IsNull(equipped) ? null : equipped;
                    return;
                }
            }
        }
    }

    /// <summary>A weapon can be used again TimeBetweenUses seconds after its last use.</summary>
    public class Weapon : MonoBehaviour
    {
        public float TimeBetweenUses = 1f;
        private float nextUseTime;

        public bool CanUse
        {
            get { return Time.time >= nextUseTime; }
        }

        public bool UseWeapon()
        {
            if (!CanUse) return false;
            nextUseTime = Time.time + TimeBetweenUses;
            return true;
        }

        /// <summary>Clears the wait before the next use.</summary>
        public void ResetCoolTime()
        {
            nextUseTime = Time.time;
        }
    }

    public class ChargeWeapon : Weapon
    {
    }

    public class ProjectileWeapon : Weapon
    {
    }

    public class MeleeWeapon : Weapon
    {
    }

    public class SoundManager : MonoBehaviour
    {
    }
}

namespace MoreMountains.Feedbacks
{
    // The namespace is imported but none of its types are used; a namespace exists for another
    // assembly only through a type in it.
    internal static class FeedbacksNamespace
    {
    }
}
