/*
 * Response to the add-item request; it declares no fields of its own.
 */
using UnityEngine;

public class APIResAddUserItem : APIResponse
{
}
