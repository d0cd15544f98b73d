/*
 * Wraps the native xpromo_unity library through P/Invoke and adds managed texture drawing on
 * Unity's immediate-mode GUI. Create*UI returns an integer handle that is passed back to render,
 * state, pointer, key and destroy calls. CreateImage, DestroyImage and DrawImage keep textures in
 * a static table keyed by increasing ids, and id 0 draws a tinted solid fill. Static scale and
 * fade settings, together with the cached screen size, affect the reported screen size, the
 * pointer coordinate mapping and every draw, so they hold process-wide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class xpromo : MonoBehaviour
{
	[ DllImport( "xpromo_unity" ) ] private static extern bool xpromoInitialize( string _ClientID, string _XpromoArchive, string _UpsellArchive );
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoShutdown();
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoSuspend();
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoResume();
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoReport( string _Str );
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoTellAFriend();
	
	[ DllImport( "xpromo_unity" ) ] private static extern int xpromoCreateMoreGamesUI();
	[ DllImport( "xpromo_unity" ) ] private static extern int xpromoCreateLandingPageUI();
	[ DllImport( "xpromo_unity" ) ] private static extern int xpromoCreateUpsellScreenUI();
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoRenderUI( int _UI );
	[ DllImport( "xpromo_unity" ) ] private static extern int xpromoGetUIState( int _UI );
	[ DllImport( "xpromo_unity" ) ] private static extern bool xpromoSetUIState( int _UI, int _State );
	[ DllImport( "xpromo_unity" ) ] private static extern bool xpromoDestroyUI( int _UI );
	
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoOnPointerPressed( int _UI, int _X, int _Y );
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoOnPointerReleased( int _UI, int _X, int _Y );
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoOnPointerMoved( int _UI, int _X, int _Y );
	[ DllImport( "xpromo_unity" ) ] private static extern bool xpromoOnKeyPressed( int _UI, int _KeyCode );
	[ DllImport( "xpromo_unity" ) ] private static extern bool xpromoOnKeyReleased( int _UI, int _KeyCode );
	
	[ DllImport( "xpromo_unity" ) ] private static extern void xpromoFillTextureData( IntPtr _Data );

	/// <summary>
	/// Starts at 1 so that 0 never names a stored texture, which leaves 0 free for DrawImage's
	/// solid-fill case.
	/// </summary>
	private static int m_NextID = 1;
	private static Dictionary<int, Texture2D> m_Textures = new Dictionary<int, Texture2D>();
	/// <summary>
	/// A 1x1 texture that Initialize paints white; DrawImage tints it through GUI.color to fill
	/// rectangles.
	/// </summary>
	private static Texture2D m_SolidTexture = new Texture2D( 1, 1, TextureFormat.ARGB32, false );
	
	/// <summary>
	/// Reused by every DrawImage call, so each call overwrites the values from the previous one.
	/// </summary>
	private static Rect m_DstRect = new Rect();
	private static Rect m_SrcRect = new Rect();
	private static Color32 m_Color = new Color32();

	/// <summary>
	/// Read once when the class initializes, and refreshed only by RenderUI.
	/// </summary>
	private static int m_ScreenWidth = Screen.width;
	private static int m_ScreenHeight = Screen.height;
	private static bool m_ScaleEnable = false;
	private static float m_ScaleFactor = 1;
	
	private static bool m_FadeEnable = false;
	private static float m_FadeFactor = 1;
	
	public enum STATE
	{
		Minimized = 0,
		Maximized = 100
	};
	
	public delegate void UpsellButtonHandler( string _buttonID );
	public static event UpsellButtonHandler OnUpsellButtonPressed;
	
	// get actual screen size
	public static int GetScreenWidth()
	{
		// Returns the size in unscaled units, for example a cached width of 1080 with scale 2
		// gives 540.
		if( m_ScaleEnable ) return (int)( m_ScreenWidth / m_ScaleFactor );
		return m_ScreenWidth;
	}
	
	public static int GetScreenHeight()
	{
		if( m_ScaleEnable ) return (int)( m_ScreenHeight / m_ScaleFactor );
		return m_ScreenHeight;
	}

	// initialize xpromo
	public static bool Initialize( string _ClientID, string _XpromoArchive, string _UpsellArchive )
    {
		m_SolidTexture.SetPixel( 0, 0, Color.white );
		m_SolidTexture.Apply();
		
        return xpromoInitialize( _ClientID, _XpromoArchive, _UpsellArchive );
    }
    
	// shutdown xpromo
    public static void Shutdown()
    {
		xpromoShutdown();
	}
	
	// suspend xpromo activity
	public static void Suspend()
	{
		xpromoSuspend();
	}
	
	// resume xpromo activity
	public static void Resume()
	{
		xpromoResume();
	}

	// report string
	public static void Report( string _Str )
    {
		xpromoReport( _Str );
	}
	
	// open tell-a-friend page
	public static void TellAFriend()
    {
		xpromoTellAFriend();
	}

	// create screen with more games
    public static int CreateMoreGamesUI()
    {
        return xpromoCreateMoreGamesUI();
    }

	// create landing page for xpromo links
    public static int CreateLandingPageUI()
    {
        return xpromoCreateLandingPageUI();
    }
	
	// create upsell screen
	public static int CreateUpsellScreenUI()
	{
		return xpromoCreateUpsellScreenUI();
	}

	// render UI
	public static void RenderUI( int _UI )
	{
		// Refreshes the cached size only while the screen is taller than it is wide, so in
		// landscape the last portrait values stay in use.
		if( Screen.width < Screen.height )
		{
			m_ScreenWidth = Screen.width;
			m_ScreenHeight = Screen.height;
		}
		
    	xpromoRenderUI( _UI );
    }

	// destroy UI by id returned by one of Create<type>UI()
    public static void DestroyUI( int _UI )
    {
		xpromoDestroyUI( _UI );
    }
	
	// get UI state
	public static STATE GetUIState( int _UI )
	{
		// A value returned by the native call other than 0 or 100 becomes an unnamed STATE value.
		return (STATE)xpromoGetUIState( _UI );
	}
	
	// set UI state
	public static bool SetUIState( int _UI, STATE _State )
	{
		return xpromoSetUIState( _UI, (int)_State );
	}
	
	// on upsell button pressed callback
	public static void OnButtonPressed( string _ID )
	{
		// With no subscribers the press is silently dropped.
		if( OnUpsellButtonPressed != null )
		{
			OnUpsellButtonPressed( _ID );
		}
	}

	// pointer pressed action
	public static void OnPointerPressed( int _UI, int _X, int _Y )
    {
		Vector2 P = TranslateCoords( _X, _Y );
		xpromoOnPointerPressed( _UI, (int)P.x, (int)P.y );
    }
	
	// pointer released action
	public static void OnPointerReleased( int _UI, int _X, int _Y )
    {
		Vector2 P = TranslateCoords( _X, _Y );
		xpromoOnPointerReleased( _UI, (int)P.x, (int)P.y );
    }
	
	// pointer moved action
	public static void OnPointerMoved( int _UI, int _X, int _Y )
    {
		Vector2 P = TranslateCoords( _X, _Y );
		xpromoOnPointerMoved( _UI, (int)P.x, (int)P.y );
    }
    
	// user coords -> screen coords
    public static Vector2 TranslateCoords( int _X, int _Y )
    {
    	float x = (float)_X;
    	// Flips Y by subtracting it from the cached height and then divides by the scale, for
    	// example height 800 and Y 100 give 700, or 350 at scale 2.
    	float y = (float)( m_ScreenHeight - _Y );
    	
    	if( m_ScaleEnable )
    	{
    		x /= m_ScaleFactor;
    		y /= m_ScaleFactor;
    	}
    	
    	return new Vector2( x, y );
    }
	
	// on key pressed
	public static bool OnKeyPressed( int _UI, int _KeyCode )
	{
		return xpromoOnKeyPressed( _UI, _KeyCode );
	}
	
	// on key released
	public static bool OnKeyReleased( int _UI, int _KeyCode )
	{
		return xpromoOnKeyReleased( _UI, _KeyCode );
	}

	public static int CreateImage( int _Width, int _Height )
	{
		Texture2D T = new Texture2D( _Width, _Height, TextureFormat.ARGB32, false );

		// The pixel array is pinned so the native fill can write to a fixed address; the handle
		// must stay allocated until the fill returns and is freed once the pixels are copied back.
		Color32[] Pixels = T.GetPixels32();
		GCHandle Data = GCHandle.Alloc( Pixels, GCHandleType.Pinned );
		xpromoFillTextureData( Data.AddrOfPinnedObject() );
		
		// The copy back and Apply upload the filled pixels; skipping Apply leaves the texture
		// showing its initial contents.
		T.SetPixels32( Pixels );
		T.Apply();
		Data.Free();

		// Dictionary.Add throws on an existing key, but ids only increase, so each call gets a
		// fresh key.
		m_Textures.Add( m_NextID, T );
		
		// Returns the current id and then increments it, so the first image is 1 and the next is
		// 2.
		return m_NextID++;
	}

	public static void DestroyImage( int _Image )
	{
		// The indexer throws KeyNotFoundException for an unknown id; otherwise the texture is
		// shrunk to 0x0 before being removed from the table.
		m_Textures[ _Image ].Resize( 0, 0, TextureFormat.ARGB32, false );
		m_Textures.Remove( _Image );
	}

	public static void DrawImage( int _Image, int _DstX, int _DstY, int _SrcX, int _SrcY, int _Width, int _Height, uint _Color )
	{
		// Unpacks an ARGB word, for example 0x80FF0000 gives a=128, r=255, g=0, b=0.
		m_Color.a = (byte)( _Color >> 24 );
		m_Color.r = (byte)( _Color >> 16 );
		m_Color.g = (byte)( _Color >> 8 );
		m_Color.b = (byte)_Color;

		if( m_FadeEnable )
		{
			// Fade darkens only the RGB channels and leaves alpha alone, for example r=255 at
			// factor 0.5 becomes 127.
			m_Color.r = (byte)( m_Color.r * m_FadeFactor );
			m_Color.g = (byte)( m_Color.g * m_FadeFactor );
			m_Color.b = (byte)( m_Color.b * m_FadeFactor );
		}

		GUI.color = m_Color;

		// The destination is multiplied by the scale, the inverse of TranslateCoords, which
		// divides.
		if( m_ScaleEnable )
			m_DstRect.Set( _DstX * m_ScaleFactor, _DstY * m_ScaleFactor, _Width * m_ScaleFactor, _Height * m_ScaleFactor );
		else
			m_DstRect.Set( _DstX, _DstY, _Width, _Height );

		if( _Image != 0 )
		{
			Texture2D T = m_Textures[ _Image ];
			float W = T.width;
			float H = T.height;

			// Builds normalized coordinates that start at the bottom of the source region and use
			// a negative height, so rows are sampled vertically flipped, for example a 256x256
			// texture with source (0,0) and size 64x32 gives (0, 0.125, 0.25, -0.125).
			m_SrcRect.Set( _SrcX / W, ( _SrcY + _Height ) / H, _Width / W, -_Height / H );
			
			GUI.DrawTextureWithTexCoords( m_DstRect, T, m_SrcRect );
		}
		else
		{
			// The whole 1x1 texture is stretched over the destination, so only the tint shows.
			m_SrcRect.Set( 0, 0, 1, 1 );
			GUI.DrawTextureWithTexCoords( m_DstRect, m_SolidTexture, m_SrcRect );
		}
	}

	public static void EnableScale( float _Scale )
	{
		m_ScaleFactor = _Scale;
		m_ScaleEnable = true;
	}

	public static void DisableScale()
	{
		m_ScaleEnable = false;
		// Resetting the factor to 1 keeps any read of it neutral while scaling is off.
		m_ScaleFactor = 1;
	}
	
	public static void EnableFade( float _Fade )
	{
		m_FadeFactor = _Fade;
		m_FadeEnable = true;
	}

	public static void DisableFade()
	{
		m_FadeEnable = false;
		m_FadeFactor = 1;
	}
}
