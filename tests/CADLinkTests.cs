// Part 020: the DWG database and object-id wrappers on the native object core stand-in (stubs/NativeObjects).
using System;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADLink.InteropServices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the CAD link wrappers. Native string buffers give their text back, but they keep at
    /// most 32767 characters. An object id built from a native id, or copied from another object
    /// id, compares equal to its source by that id. A database built without its native database
    /// answers false to save, open and close, and reports a zero handle.
    /// </summary>
    public unsafe class CADLinkTests
    {
        [Fact]
        public void NativeBuffersCarryAStringCutAt32767Characters()
        {
            Assert.Equal("C:\\models\\tower.dwg", CADLinkInteropServices.ManagedString(CADLinkInteropServices.NativeBuffer("C:\\models\\tower.dwg")));
            // 40000 characters go in and 32767 come back, so the buffer keeps only the first 32767
            // and drops the rest.
            string cut = CADLinkInteropServices.ManagedString(CADLinkInteropServices.NativeBuffer(new string('x', 40000)));
            Assert.Equal(32767, cut.Length);
        }

        [Fact]
        public void ObjectIdsCompareByTheirIdAndCopyIt()
        {
            AstDbObjectId nullId = default(AstDbObjectId);
            var a = new ObjectId(&nullId);
            var b = new ObjectId(a);
            Assert.True(a.IsNull());
            Assert.True(a == b && a.Equals(b) && !(a != b));
            Assert.False(a == null);
            Assert.False(a.Equals((ObjectId)null));
            Assert.Throws<InvalidCastException>(() => a.Equals("id"));
            Assert.Null(ObjectId.kNull);
            // Disposing the copy leaves a still null and usable, so b holds an id of its own and
            // does not share a's.
            b.Dispose();
            Assert.True(a.IsNull());
        }

        [Fact]
        public void ADatabaseWithoutItsNativeDatabaseRefusesToSaveOrOpen()
        {
            var db = new Database(null);
            Assert.False(db.Save());
            Assert.False(db.SaveAs("tower.dwg"));
            Assert.False(db.Open("tower.dwg"));
            Assert.False(db.CloseInput(true));
            Assert.Equal(IntPtr.Zero, db.Internal);
        }
    }
}
