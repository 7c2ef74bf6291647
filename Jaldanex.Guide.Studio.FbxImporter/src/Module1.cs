/*
 * Converts values read through native FBX SDK entry points into the studio's scene-graph types and
 * into status-message text. The extern functions read property type ids, color components, texture
 * file names and per-axis wrap modes, and the managed helpers build on them. They turn colors into
 * opaque WPF Colors, textures into TextureDescriptors after copying the file through the
 * ImportContext, a horizontal field of view into a vertical one, and enum values into names for
 * "unsupported" messages. When a conversion hits a problem, the helper passes the property, a
 * status message and the context to bkh, and then still returns a fallback value or null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Media;

internal partial class Module1
{
	/// <summary>
	/// Returns a raw integer id; GetFbxPropertyType casts it straight to FbxPropertyType.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int GetPropertyTypeId(fbxsdk.FbxProperty* property);

	/// <summary>
	/// ToMediaColor dereferences the returned pointer directly, once for each of indexes 0, 1 and
	/// 2.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double* GetColorComponent(fbxsdk.co* color, int index);

	/// <summary>
	/// GetTextureType treats a null result as "no file name" and classifies the texture as Unknown.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetTextureFileName(fbxsdk.FbxFileTexture* texture);

	/// <summary>
	/// ConvertTexture passes this relative name to CopyResource as its originalDstFile_ argument,
	/// next to the full file name.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetTextureRelativeFileName(fbxsdk.FbxFileTexture* texture);

	/// <summary>
	/// Only eRepeat and eClamp are mapped by the converters below; any other mode takes the
	/// reported-and-Repeat fallback.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern fbxsdk.FbxTexture.EWrapMode GetWrapModeU(fbxsdk.FbxTexture* texture);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern fbxsdk.FbxTexture.EWrapMode GetWrapModeV(fbxsdk.FbxTexture* texture);

	/// <summary>
	/// Computes vfov = 2·atan(tan(hfov/2)/aspect) in degrees. Example: fovX 90 with aspect 2 gives
	/// tan 45° = 1, then 1/2 = 0.5, atan = 0.4636 rad, doubled = 0.9273 rad ≈ 53.13°. An aspect of
	/// 1 returns the input unchanged.
	/// </summary>
	internal static double ToVerticalFieldOfView(double fovX_, double aspect_)
	{
		return Math.Atan(Math.Tan(fovX_ / 180.0 * Math.PI * 0.5) / aspect_) * 2.0 / Math.PI * 180.0;
	}

	internal unsafe static Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType GetFbxPropertyType(fbxsdk.FbxProperty* property_)
	{
		// The cast is unchecked, so ids with no named enum member pass through as unnamed values.
		return (Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType)GetPropertyTypeId(property_);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsTypeWithDefaultValue(Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType type_)
	{
		// Exactly these six types return true; every other value, including unnamed ones, falls
		// through to false.
		switch (type_)
		{
		case Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType.Shortnum:
		case Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType.Double2:
		case Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType.Double4:
		case Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType.Double4x4:
		case Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType.FBXString:
		case Jaldanex.Guide.Studio.FbxImporter.FbxPropertyType.Enum:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Supplies the name inserted into GetUnsupportedLightMessage; any value outside the six listed
	/// types yields "Unknown".
	/// </summary>
	internal static string GetLightTypeName(Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType type_)
	{
		switch (type_)
		{
		case Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType.Directional:
			return "Directional";
		case Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType.Point:
			return "Point";
		case Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType.Spot:
			return "Spot";
		case Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType.Ambient:
			return "Ambient";
		case Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType.Area:
			return "Area";
		case Jaldanex.Guide.Studio.SceneGraph.LightDescriptor.LightType.Volume:
			return "Volume";
		default:
			return "Unknown";
		}
	}

	internal static string GetUnsupportedLightMessage(Jaldanex.Guide.Studio.SceneGraph.LightDescriptor lightDesc_)
	{
		// The UnsupportedLightType format string receives the light's type name as its argument.
		return string.Format(Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnsupportedLightType, GetLightTypeName(lightDesc_.Type));
	}

	/// <summary>
	/// Scales a 0..1 component to 0..255 by truncation, so 0.5 gives 127.5 and then 127, and 1.0
	/// gives 255. The 0xFF mask wraps values above 1 rather than clamping them: 1.2 gives 306, and
	/// 306 &amp; 0xFF = 50.
	/// </summary>
	internal static byte ToByteColorComponent(double color_)
	{
		return (byte)((uint)(color_ * 255.0) & 0xFFu);
	}

	/// <summary>
	/// Alpha is always 255. Each channel uses the same truncate-and-mask arithmetic as
	/// ToByteColorComponent, written inline.
	/// </summary>
	internal unsafe static Color ToMediaColor(fbxsdk.co* color_)
	{
		double red = *GetColorComponent(color_, 0);
		double green = *GetColorComponent(color_, 1);
		double blue = *GetColorComponent(color_, 2);
		return Color.FromArgb(byte.MaxValue, (byte)((uint)(red * 255.0) & 0xFFu), (byte)((uint)(green * 255.0) & 0xFFu), (byte)((uint)(blue * 255.0) & 0xFFu));
	}

	/// <summary>
	/// Classifies a texture as Image only by the extension of its file name; a null or empty name
	/// is Unknown.
	/// </summary>
	internal unsafe static c.FbxTextureType GetTextureType(fbxsdk.FbxFileTexture* fbxTexture)
	{
		// Entries include the leading dot because Path.GetExtension returns the extension with it.
		string[] array = new string[3] { ".jpg", ".jpeg", ".png" };
		sbyte* ptr = GetTextureFileName(fbxTexture);
		if (ptr == null)
		{
			return c.FbxTextureType.Unknown;
		}
		string text = Jaldanex.Guide.Studio.FbxImporter.StringConverter.ToClr(ptr);
		if (text.Length == 0)
		{
			return c.FbxTextureType.Unknown;
		}
		string extension = System.IO.Path.GetExtension(text);
		// The lowercase comparison lets "wood.JPEG" match ".jpeg". A name like "brick.tga", or a
		// name with no extension (empty string), gives Unknown.
		return System.Array.IndexOf(array, extension.ToLowerInvariant()) >= 0 ? c.FbxTextureType.Image : c.FbxTextureType.Unknown;
	}

	/// <summary>
	/// Uses the same mapping as the two inline switches in ConvertTexture.
	/// </summary>
	internal unsafe static Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode ConvertWrapMode(fbxsdk.FbxTexture.EWrapMode fbxMode, fbxsdk.im* property_, Jaldanex.Guide.Studio.FbxImporter.ImportContext importContext_)
	{
		switch (fbxMode)
		{
		case fbxsdk.FbxTexture.EWrapMode.eRepeat:
			return Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Repeat;
		case fbxsdk.FbxTexture.EWrapMode.eClamp:
			return Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Clamp;
		}
		// Other modes are reported against the given property, and Repeat is returned so the
		// caller always receives a usable mode.
		bkh((fbxsdk.FbxProperty*)property_, Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnsupportedTextureWrapMode, importContext_);
		return Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Repeat;
	}

	/// <summary>
	/// Returns null when the file copy fails, so callers must handle a missing descriptor.
	/// </summary>
	internal unsafe static Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor ConvertTexture(fbxsdk.FbxFileTexture* fbxTexture_, fbxsdk.im* property_, Jaldanex.Guide.Studio.FbxImporter.ImportContext importContext_)
	{
		string fbxFile = Jaldanex.Guide.Studio.FbxImporter.StringConverter.ToClr(GetTextureFileName(fbxTexture_));
		string originalDstFile_ = Jaldanex.Guide.Studio.FbxImporter.StringConverter.ToClr(GetTextureRelativeFileName(fbxTexture_));
		// The string returned by CopyResource, not the FBX path, becomes the descriptor's File. A
		// null return means the copy failed.
		string text = importContext_.CopyResource(fbxFile, originalDstFile_);
		if (text == null)
		{
			bkh((fbxsdk.FbxProperty*)property_, Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnableToCopyTexture, importContext_);
			return null;
		}
		Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode addressModeU;
		// U and V are checked separately, so a texture with unsupported modes on both axes reports
		// UnsupportedTextureWrapMode twice.
		switch (GetWrapModeU((fbxsdk.FbxTexture*)fbxTexture_))
		{
		case fbxsdk.FbxTexture.EWrapMode.eRepeat:
			addressModeU = Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Repeat;
			break;
		case fbxsdk.FbxTexture.EWrapMode.eClamp:
			addressModeU = Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Clamp;
			break;
		default:
			bkh((fbxsdk.FbxProperty*)property_, Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnsupportedTextureWrapMode, importContext_);
			addressModeU = Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Repeat;
			break;
		}
		Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode addressModeV;
		switch (GetWrapModeV((fbxsdk.FbxTexture*)fbxTexture_))
		{
		case fbxsdk.FbxTexture.EWrapMode.eRepeat:
			addressModeV = Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Repeat;
			break;
		case fbxsdk.FbxTexture.EWrapMode.eClamp:
			addressModeV = Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Clamp;
			break;
		default:
			bkh((fbxsdk.FbxProperty*)property_, Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnsupportedTextureWrapMode, importContext_);
			addressModeV = Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor.AddressMode.Repeat;
			break;
		}
		return new Jaldanex.Guide.Studio.SceneGraph.TextureDescriptor
		{
			File = text,
			AddressModeU = addressModeU,
			AddressModeV = addressModeV
		};
	}

	/// <summary>
	/// Picks the extended message when the type has a name, and the generic message otherwise.
	/// </summary>
	internal static string GetUnsupportedNodeAttributeMessage(fbxsdk.FbxNodeAttribute.EType type)
	{
		string text = GetNodeAttributeTypeName(type);
		// An empty name comes only from the default branch of GetNodeAttributeTypeName, meaning a
		// type with no case there.
		if (string.IsNullOrWhiteSpace(text))
		{
			return Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnsupportedNodeAttributeType;
		}
		return string.Format(Jaldanex.Guide.Studio.FbxImporter.StatusMessages.UnsupportedNodeAttributeTypeExt, text);
	}

	/// <summary>
	/// eUnknown maps to "Unknown" and so still gets the extended message. Values without a case
	/// return string.Empty, which the caller detects.
	/// </summary>
	internal static string GetNodeAttributeTypeName(fbxsdk.FbxNodeAttribute.EType type)
	{
		switch (type)
		{
		case fbxsdk.FbxNodeAttribute.EType.eUnknown:
			return "Unknown";
		case fbxsdk.FbxNodeAttribute.EType.eNull:
			return "Null";
		case fbxsdk.FbxNodeAttribute.EType.eMarker:
			return "Marker";
		case fbxsdk.FbxNodeAttribute.EType.eSkeleton:
			return "Skeleton";
		case fbxsdk.FbxNodeAttribute.EType.eMesh:
			return "Mesh";
		case fbxsdk.FbxNodeAttribute.EType.eNurbs:
			return "Nurbs";
		case fbxsdk.FbxNodeAttribute.EType.ePatch:
			return "Patch";
		case fbxsdk.FbxNodeAttribute.EType.eCamera:
			return "Camera";
		case fbxsdk.FbxNodeAttribute.EType.eCameraStereo:
			return "CameraStereo";
		case fbxsdk.FbxNodeAttribute.EType.eCameraSwitcher:
			return "CameraSwitcher";
		case fbxsdk.FbxNodeAttribute.EType.eLight:
			return "Light";
		case fbxsdk.FbxNodeAttribute.EType.eOpticalReference:
			return "OpticalReference";
		case fbxsdk.FbxNodeAttribute.EType.eOpticalMarker:
			return "OpticalMarker";
		case fbxsdk.FbxNodeAttribute.EType.eNurbsCurve:
			return "NurbsCurve";
		case fbxsdk.FbxNodeAttribute.EType.eTrimNurbsSurface:
			return "TrimNurbsSurface";
		case fbxsdk.FbxNodeAttribute.EType.eBoundary:
			return "Boundary";
		case fbxsdk.FbxNodeAttribute.EType.eNurbsSurface:
			return "NurbsSurface";
		case fbxsdk.FbxNodeAttribute.EType.eShape:
			return "Shape";
		case fbxsdk.FbxNodeAttribute.EType.eLODGroup:
			return "LODGroup";
		case fbxsdk.FbxNodeAttribute.EType.eSubDiv:
			return "SubDiv";
		case fbxsdk.FbxNodeAttribute.EType.eCachedEffect:
			return "CachedEffect";
		case fbxsdk.FbxNodeAttribute.EType.eLine:
			return "Line";
		default:
			return string.Empty;
		}
	}
}
