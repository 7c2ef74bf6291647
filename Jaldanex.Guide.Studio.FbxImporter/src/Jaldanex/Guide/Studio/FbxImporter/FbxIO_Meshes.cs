/*
 * Declares the mesh-import interfaces and fixed-size opaque structs. IMeshCreator's Execute takes
 * an FbxMesh and an InternalMeshData pointer; IMeshSeparator's Execute takes that data and returns
 * separated MeshData through pointers, with ReleaseResources declared alongside; IMeshOperations
 * takes a mesh, its name, both stages, an exporter, a writer and an ImportContext, and returns a
 * MeshInfo list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using fbxsdk;
using gtf.meshconverter;


namespace Jaldanex.Guide.Studio.FbxImporter
{
	public interface IMeshCreator
	{
		/// <summary>
		/// U1 marshals the returned bool as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe bool Execute(FbxMesh* mesh_, InternalMeshData* data_, Jaldanex.Guide.Studio.SceneGraph.ImportResult logMessages_);
	}

	public interface IMeshSeparator
	{
		/// <summary>
		/// Separated meshes and their count leave through separatedMeshesOut_ and countOut_, whose
		/// storage the caller passes in.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe bool Execute(InternalMeshData* data_, Jaldanex.Guide.Studio.SceneGraph.ImportResult logMessages_, gtf.meshconverter.MeshData** separatedMeshesOut_, uint* countOut_);
		void ReleaseResources();
	}

	public interface IMeshOperations
	{
		unsafe List<MeshInfo> Execute(FbxMesh* fbxMesh_, string meshName_, IMeshCreator meshCreator_, IMeshSeparator meshSeparator_, gtf.meshconverter.IMeshExporter* meshExporter_, gtf.meshconverter.MeshWriter* meshWriter_, ImportContext importContext_);
	}

	/// <summary>
	/// Size = 64 reserves 64 bytes though only an 8-byte long is declared, so the other 56 have no
	/// managed name; the structs below are sized the same way.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 64)]
	[CLSCompliant(false)]
	[System.Runtime.CompilerServices.NativeCppClass]
	public struct InternalMeshData
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.Runtime.CompilerServices.UnsafeValueType]
	internal unsafe struct Face
	{
		private int MappingStart;
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.Runtime.CompilerServices.UnsafeValueType]
	internal unsafe struct MaterialGroup
	{
		private int firstFace;
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal unsafe struct MeshWriter
	{
		private long FileBuffer;
	}
}
