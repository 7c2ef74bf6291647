/*
 * Owns two unmanaged buffers, an index mapping and an array of separated MeshData, plus their
 * count. It releases them through the dispose pattern: explicit disposal and the non-disposing
 * path both end in ReleaseResources.
 */
using log4net;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using gtf.meshconverter;

namespace Jaldanex.Guide.Studio.FbxImporter
{
    public partial class MeshSeparator : IMeshSeparator, IDisposable
    {
        private unsafe uint* idxMapping;
        private unsafe MeshData* separatedMeshes;
        private uint count;

        public unsafe MeshSeparator()
        {
            // Pointers start null and the count at zero, so a separator disposed before any
            // allocation has no buffers recorded.
            this.idxMapping = null;
            this.separatedMeshes = null;
            count = 0;
        }

        private void OnDispose()
        {
            ReleaseResources();
        }

        private void OnFinalize()
        {
            ReleaseResources();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool allocArrays(
           InternalMeshData *data_,
            uint size_,
             MeshData *separatedData_)
        {
            // The vertex array is created first. The index array is still attempted after a vertex
            // failure because createIndexArray sits on the left of &&.
            bool succeeded = createVertexArray(data_, size_, separatedData_) ? true : false;
            succeeded = createIndexArray(size_, separatedData_) && succeeded;
            return succeeded;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // disposing is true when called from the public Dispose; both branches release the
            // same unmanaged buffers.
            if (disposing)
            {
                OnDispose();
            }
            else
            {
                OnFinalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit release, the garbage collector skips finalizing this object.
            GC.SuppressFinalize(this);
        }
    }
}
