/*
 * Base metadata record that pairs a shape with a best shot; both start as fresh instances, so
 * neither is null after construction.
 */
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class MetadataObject
    {
        [Json.MessageDistributor(Json.MessageType.Command)]
        public MetadataObjectShape Shape = new MetadataObjectShape();

        [Json.MessageDistributor(Json.MessageType.Command)]
        public MetadataBestShot Bestshot = new MetadataBestShot();
    }
}
