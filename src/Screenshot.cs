/*
 * Captures the finished frame into a screen-sized texture and writes it as SavedScreen.png under
 * Application.dataPath, or reloads that file into the texture on request. Both paths destroy the
 * texture held before, so a texture returned earlier must not be used after either call.
 * ReadPixels copies from the active render target, so MakeScreenshot belongs after rendering, as
 * in a camera's OnPostRender.
 */
using System.IO;
using UnityEngine;

public class Screenshot : Singleton<Screenshot> {

	private Texture2D m_Texture = null;
	
	private string PathSlash {
		get {
			switch(Application.platform) {
			case RuntimePlatform.WindowsPlayer:
				return "\\";
			}
			return "/";
		}
	}
	
	
	public override void StartMe ()
	{
	}
	
	public override void UpdateMe ()
	{
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
	
	public void MakeScreenshot() {
        if (m_Texture != null) Destroy(m_Texture);
        m_Texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        m_Texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        m_Texture.anisoLevel = 9;
        m_Texture.Apply();
		SaveScreenshot();
	}
	
	public Texture2D ReturnScreenshot(bool last = false) {
		return last ? ReturnLastScreenshot() : m_Texture;
	}
	
	private Texture2D ReturnLastScreenshot() {
		if (m_Texture != null) Destroy(m_Texture);
		m_Texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Without the file, the blank screen-sized texture is still returned.
        if(File.Exists(Application.dataPath + PathSlash + "SavedScreen.png")) {
            byte[] fileData = File.ReadAllBytes(Application.dataPath + PathSlash + "SavedScreen.png");
            m_Texture.LoadImage(fileData);
		} else {
			Debug.Log("No SavedScreen.png found in Assets folder");
		}
		return m_Texture;
	}
	
    private void SaveScreenshot() {
        byte[] bytes = m_Texture.EncodeToPNG();
        File.WriteAllBytes(Application.dataPath + PathSlash + "SavedScreen.png", bytes);
    }
	
}
