using UnityEngine;

/// <summary>
/// The type of ShareManagerAll.testConnection; the connection check itself is
/// ShareManagerAll.CheckInternet.
/// </summary>
public class TestConnection : MonoBehaviour
{
}
