/*
 * Plain data holders: one for a custom template's binary data with its uid and hash, the other for
 * a connection's beams, their ends, and its driven and removed objects.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Modelling;
using ObjectId = Autodesk.AdvanceSteel.CADLink.Database.ObjectId;

namespace Autodesk.SteelConnectionsDB
{
  class CustomTemplateInfo
  {
    public byte[] _binaryData;
    public Guid _uid = Guid.Empty;
    public Guid _hash = Guid.Empty;
  }

  class CustomConnectionInput
  {
    public List<ObjectId> _beams = new List<ObjectId>();
    public List<Beam.eEnd> _beamEnds = new List<Beam.eEnd>();
    public List<ObjectId> _drivens = new List<ObjectId>();
    public List<ObjectId> _removedObjs = new List<ObjectId>();
  }
}
