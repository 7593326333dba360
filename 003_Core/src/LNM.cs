/*
 * Declares a singleton type with no members of its own.
 */
using UnityEngine;
using Core;

public class LNM : Singleton<LNM> {


}
