/*
 * Adds nothing to EventButtonBase; the class exists so the sale popup can reference this button
 * type by name.
 */
using UnityEngine;

public class ButtonSpecialSale : EventButtonBase
{
}
