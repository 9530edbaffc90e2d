/*
 * Adds nothing to ChapterManager; the class only gives that behaviour a separate type to attach.
 */
using UnityEngine;

public class ChapterEven: ChapterManager
{
}
