/*
 * Lists fourteen character ability kinds; they count from zero in declaration order, so inserting
 * one renumbers every later entry.
 */
using Gamekit2D;

public enum CharacterAbilities
{
    CharacterRun,
    CharacterDash,
    CharacterJump,
    CharacterMovement,
    CharacterOrientation,
    CharacterCrouch,
    CharacterRotateCamera,
    CharacterSwap,
    CharacterSwitchModel,
    CharacterButtonActivation,
    CharacterTimeControl,
    CharacterInventory,
    CharacterStun,
    CharacterHandleWeapon,
}
