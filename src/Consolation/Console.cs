/*
 * Declares an internal Unity component that defines no fields or methods.
 */
namespace Consolation
{
using System;
using UnityEngine;

internal class Console : MonoBehaviour
{
}
}
