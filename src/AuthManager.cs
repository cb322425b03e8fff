using UnityEngine;

/// <summary>
/// Singleton of the scene that holds the signed-in user's JWT. Its Awake sets Instance, so it must
/// run before any Start that asks for the token (UserDataFetcher).
/// </summary>
public class AuthManager : MonoBehaviour
{
    public static AuthManager Instance { get; private set; } // Instancia única de la escena

    [Header("Auth")]
    public string jwtToken; // Token JWT del usuario que ha iniciado sesión (se fija en el inspector)

    void Awake()
    {
        Instance = this; // Registrar esta instancia como la única de la escena
    }

    public string GetJwtToken()
    {
        return jwtToken; // Devolver el token JWT
    }
}
