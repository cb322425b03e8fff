using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using TMPro;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Fetches the signed-in user's profile and progress once at Start and pushes them into public
/// fields and the UI. AuthManager.Instance must exist and hold the token before this Start runs.
/// </summary>
public class UserDataFetcher : MonoBehaviour
{
    [Header("User Info")]
    public string username;  // Campo para el nombre de usuario
    public string email;     // Campo para el correo electrónico

    [Header("User Progress")]
    public int currentLevel;
    public int badgesEarned;
    public float wpm; // WPM en float
    public string lastUpdated; // Última actualización en texto (fecha)

    [Header("UI Elements")]
    public TextMeshProUGUI usernameText; // Texto en el que se mostrará el nombre de usuario
    public Button myButton; // Botón que se habilitará o deshabilitará

    private string token; // JWT Token desde el AuthManager
    private string baseUrl = "http://localhost:3000/api/users/"; // URL base para las peticiones

    void Start()
    {
        // Obtener el token JWT desde AuthManager
        token = AuthManager.Instance.GetJwtToken();

        // Without a token no request is sent, so the UI and the button keep their Inspector state.
        if (!string.IsNullOrEmpty(token))  // Verifica si el token es válido
        {
            StartCoroutine(FetchUserData());  // Iniciar la petición para obtener los datos del usuario
            // Both requests run concurrently and may finish in either order; neither depends on
            // the other's fields.
            StartCoroutine(FetchUserProgress());  // Iniciar la petición para obtener el progreso del usuario
        }
        else
        {
            Debug.LogError("Token JWT no disponible. Asegúrate de que AuthManager establezca el token antes de usar UserDataFetcher.");
        }
    }

    IEnumerator FetchUserData()
    {
        string url = baseUrl + "user";  // Ruta para obtener los datos del usuario

        using UnityWebRequest request = UnityWebRequest.Get(url);  // Usar UnityWebRequest.Get directamente
        request.SetRequestHeader("Authorization", "Bearer " + token);  // Enviar el token JWT

        yield return request.SendWebRequest();

        // Any non-success result, including HTTP error codes, leaves username and email untouched.
        if (request.result == UnityWebRequest.Result.Success)
        {
            string json = request.downloadHandler.text;

            // Deserializar la respuesta JSON
            UserResponse userResponse = JsonConvert.DeserializeObject<UserResponse>(json);

            // Asignar los valores a las variables públicas
            username = userResponse.username;
            email = userResponse.email;

            // Debug.Log para verificar los datos
            Debug.Log("Usuario: " + username + ", Email: " + email);

            // Asignar el valor al canvas (TextMeshProUGUI)
            if (usernameText != null)
            {
                // A null username from the JSON still shows "!" alone, since string concatenation
                // treats null as empty.
                usernameText.text = username + "!";  // Mostrar el nombre de usuario en el Canvas
            }
            else
            {
                Debug.LogWarning("No se ha asignado un TextMeshProUGUI en el inspector.");
            }
        }
        else
        {
            Debug.LogError("Error al obtener los datos del usuario: " + request.error);
        }
    }

    IEnumerator FetchUserProgress()
    {
        string url = baseUrl + "userprogress";  // Ruta para obtener el progreso del usuario

        using UnityWebRequest request = UnityWebRequest.Get(url);
        request.SetRequestHeader("Authorization", "Bearer " + token);  // Enviar el token JWT

        yield return request.SendWebRequest();

        // Any JSON field missing from the response deserializes to 0 or null, so a missing
        // currentLevel disables the button.
        if (request.result == UnityWebRequest.Result.Success)
        {
            string json = request.downloadHandler.text;

            // Deserializar la respuesta JSON
            UserProgressResponse progressResponse = JsonConvert.DeserializeObject<UserProgressResponse>(json);

            // Asignar los valores a las variables públicas
            currentLevel = progressResponse.currentLevel;
            badgesEarned = progressResponse.badgesEarned;
            wpm = progressResponse.wpm; // WPM en float
            lastUpdated = progressResponse.lastUpdated; // Última actualización en string

            // Debug.Log para verificar los datos
            Debug.Log($"Nivel: {currentLevel}, Insignias: {badgesEarned}, WPM: {wpm}, Última actualización: {lastUpdated}");

            // Habilitar o deshabilitar el botón basado en el nivel actual
            if (myButton != null)
            {
                // Cambiar el bool según el nivel. Si es 0, deshabilitar el botón
                myButton.interactable = currentLevel != 0;  // Si currentLevel es 0, se deshabilita
            }
            else
            {
                Debug.LogWarning("No se ha asignado un botón en el inspector.");
            }
        }
        else
        {
            Debug.LogError("Error al obtener el progreso del usuario: " + request.error);

            // Si hay error, también habilitamos o deshabilitamos el botón basado en el nivel
            if (myButton != null)
            {
                // On a failed request currentLevel keeps whatever it held before, the Inspector
                // value or an earlier fetch, so the button state follows that stale level rather
                // than being forced off.
                myButton.interactable = currentLevel != 0;
            }
            else
            {
                Debug.LogWarning("No se ha asignado un botón en el inspector.");
            }
        }
    }
}

// Clases para deserializar la respuesta
[System.Serializable]
public class UserResponse
{
    public string username;
    public string email;
}

[System.Serializable]
public class UserProgressResponse
{
    /// <summary>
    /// Zero means no level yet; any nonzero value, negatives included, enables the continue button.
    /// </summary>
    public int currentLevel;  // Este campo obtiene el nivel actual del usuario
    public int badgesEarned;
    public float wpm;
    public string lastUpdated;
}
