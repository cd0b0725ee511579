/*
 * Turns gallery source files into shape strings. A Metro Studio XAML file yields its Path.Data
 * text, an image file yields its raw bytes as base64, and XAML converted from SVG yields a
 * path-figures string. For the SVG case, GetSvgXamlShapeInfo gets one geometry per child
 * DrawingGroup from GetXamlDrawingGroupsGeometries. Each of those is built by GetGroupGeometry,
 * which recurses into nested groups and hands GeometryDrawing leaves to
 * GetGeometryOfGeometryDrawing. The methods are static and share no state. Failure handling
 * differs: some return null, others throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Media;
using System.Linq;

namespace Common.Gallery
{
    /// <summary>
    /// This is a class for working with the pictures in a gallery.
    /// </summary>
    public class GalleryShapeHelper
    {
        /// <summary>
        /// Gets shape info (drawing) from Metro Studio Xaml file.
        /// </summary>
        /// <param name="filename">File path.</param>
        /// <returns></returns>
        public static string GetMetroStudioXamlShapeInfo(string filename)
        {
            XmlDocument xmlXaml = new XmlDocument();
            // With the resolver cleared, Load does not fetch external resources such as DTDs
            // referenced by the file.
            xmlXaml.XmlResolver = null;
            try
            {
                xmlXaml.Load(filename);

                // The document element must be Canvas, with Grid then Path as first matching
                // children. A missing element or attribute makes an indexer return null, and the
                // resulting NullReferenceException lands in the catch below.
                return xmlXaml["Canvas"]["Grid"]["Path"].Attributes["Path.Data"].InnerText.Trim();
            }
            catch (Exception)
            {
                // Null covers every failure alike: a missing file, malformed XML or an absent
                // Path.Data attribute.
                return null;
            }
        }

        /// <summary>
        /// Gets shape info from the image file.
        /// </summary>
        /// <param name="filename">File path.</param>
        /// <returns></returns>
        public static string GetImageShapeInfo(string filename)
        {
            string value = null;
            try
            {
                // The whole file is read in one call, with its length cast to int for ReadBytes.
                using (FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader br = new BinaryReader(fileStream);
                    value =
                        Convert.ToBase64String(
                        br.ReadBytes((int)fileStream.Length)
                    );
                    br.Close();
                    fileStream.Close();
                }
            }
            catch (Exception)
            {
                // Any read failure becomes a plain Exception whose message carries only the file
                // name.
                throw new Exception("Couldn't load image " + filename);
            }
            return value;
        }

        /// <summary>
        /// Gets shape info from Xaml converted from Svg.
        /// </summary>
        /// <param name="xmlXaml">Xml content of the Xaml file.</param>
        /// <returns></returns>
        public static string GetSvgXamlShapeInfo(XmlDocument xmlXaml)
        {
            string value;
            PathGeometry path = null;
            // Throws when the document lacks the DrawingGroup / DrawingGroup.Children structure,
            // so that case never reaches the empty-string result below.
            List<Geometry> groupsGeometries = GetXamlDrawingGroupsGeometries(xmlXaml);
            foreach (Geometry groupGeometry in groupsGeometries)
            {
                if (path == null)
                {
                    // The first geometry is flattened as well, so a single-group result is made of
                    // line segments just like a combined one.
                    path = groupGeometry.GetFlattenedPathGeometry(Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                }
                else
                {
                    // Each union is flattened to line segments within Consts.ToleranceOfSvg2Xaml,
                    // so curves in the result become polylines.
                    path = Geometry.Combine(path, groupGeometry, GeometryCombineMode.Union, null, Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                }
            }
            if (path != null)
            {
                // Figures.ToString() yields path markup text. An example with one closed square
                // figure would read like "M0,0L10,0L10,10L0,10z".
                value = path.Figures.ToString();
            }
            else
            {
                // No usable group geometries gives an empty string, not null.
                value = "";
            }
            return value;
        }

        /// <summary>
        /// Gets all geometries of 'DrawingGroup' node in provided 'xmlXaml'.
        /// </summary>
        /// <param name="xmlXaml"></param>
        /// <returns></returns>
        public static List<Geometry> GetXamlDrawingGroupsGeometries(XmlDocument xmlXaml)
        {
            List<Geometry> retval = new List<Geometry>();
            XmlNode drawingNode = null;
            XmlNode childrenNode = null;
            // Only direct children of the document are scanned, so the root element itself must be
            // DrawingGroup. Matching compares uppercased names, so case is ignored, but a
            // namespace prefix in Name would prevent a match.
            foreach (var child in xmlXaml.ChildNodes)
            {
                if (child is XmlNode && ((XmlNode)child).Name.ToUpper().Equals("DrawingGroup".ToUpper()))
                {
                    drawingNode = (XmlNode)child;
                    break;
                }
            }
            if (drawingNode == null)
            {
                throw new Exception("Couldn't find 'DrawingGroup' node in provided xaml");
            }
            // DrawingGroup.Children is the XAML property element that holds the group's drawings.
            foreach (var child in drawingNode.ChildNodes)
            {
                if (child is XmlNode && ((XmlNode)child).Name.ToUpper().Equals("DrawingGroup.Children".ToUpper()))
                {
                    childrenNode = (XmlNode)child;
                    break;
                }
            }
            if (childrenNode == null)
            {
                throw new Exception("Couldn't find 'DrawingGroup.Children' node in provided xaml");
            }
            // Only nested DrawingGroup elements are collected here, in document order. A
            // GeometryDrawing placed directly under Children is not read, and groups whose
            // geometry comes back null are skipped.
            foreach (var child in childrenNode.ChildNodes)
            {
                if (child is XmlNode && ((XmlNode)child).Name.ToUpper().Equals("DrawingGroup".ToUpper()))
                {
                    Geometry drawingGeometry = GetGroupGeometry((XmlNode)child);
                    if (drawingGeometry != null)
                    {
                        retval.Add(drawingGeometry);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Gets the geometry of single 'DrawingGroup' node, with possible transform from its 'Transform' attribute.
        /// </summary>
        /// <param name="groupNode"></param>
        /// <returns></returns>
        public static Geometry GetGroupGeometry(XmlNode groupNode)
        {
            if (groupNode == null)
            {
                return null;
            }
            string transformMatrix;
            try
            {
                // A missing Transform attribute makes the indexer return null, and the resulting
                // exception maps to null, meaning "no transform".
                transformMatrix = groupNode.Attributes["Transform"].InnerText;
            }
            catch (Exception)
            {
                transformMatrix = null;
            }
            List<Geometry> geometries = new List<Geometry>();

            // Both leaf drawings and nested groups feed the list, so the group tree is flattened
            // recursively in document order.
            foreach (var child in groupNode.ChildNodes)
            {
                if (child is XmlNode && ((XmlNode)child).Name.ToUpper().Equals("GeometryDrawing".ToUpper()))
                {
                    Geometry drawingGeometry = GetGeometryOfGeometryDrawing((XmlNode)child);
                    if (drawingGeometry != null)
                    {
                        geometries.Add(drawingGeometry);
                    }
                }
                else if (child is XmlNode && ((XmlNode)child).Name.ToUpper().Equals("DrawingGroup".ToUpper()))
                {
                    Geometry someGeometry = GetGroupGeometry((XmlNode)child);
                    if (someGeometry != null)
                    {
                        geometries.Add(someGeometry);
                    }
                }
            }

            Geometry combinedGeometry = null;
            // Without a transform the geometries are unioned, and the first one is kept
            // unflattened until a second arrives. With none at all the method returns null.
            if (transformMatrix == null)
            {
                foreach (Geometry geometry in geometries)
                {
                    if (combinedGeometry == null)
                    {
                        combinedGeometry = geometry;
                    }
                    else
                    {
                        combinedGeometry = Geometry.Combine(combinedGeometry, geometry, GeometryCombineMode.Union, null, Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                    }
                }
            }
            else
            {
                // With a transform the geometries are added as separate figures without a union,
                // and the transform is then applied to them all at once. An empty list here still
                // returns an empty PathGeometry rather than null.
                PathGeometry pathResult = new PathGeometry();
                foreach (Geometry geometry in geometries)
                {
                    pathResult.AddGeometry(geometry);
                }
                // Transform.Parse reads matrix text. For example, "1,0,0,1,10,20" moves every
                // figure 10 right and 20 down.
                pathResult.Transform = Transform.Parse(transformMatrix);
                combinedGeometry = pathResult;
            }
            return combinedGeometry;
        }

        /// <summary>
        /// Gets the geometry of single 'GeometryDrawing' node in provided 'GeometryDrawing'.
        /// </summary>
        /// <param name="geometryDrawingNode"></param>
        /// <returns></returns>
        public static Geometry GetGeometryOfGeometryDrawing(XmlNode geometryDrawingNode)
        {
            if (geometryDrawingNode == null)
            {
                return null;
            }
            String geometryAbbrev;
            try
            {
                // The Geometry attribute holds abbreviated path markup. When it is present it
                // takes priority over any GeometryDrawing.Geometry child element.
                geometryAbbrev = geometryDrawingNode.Attributes["Geometry"].InnerText;
            }
            catch (Exception)
            {
                geometryAbbrev = null;
            }
            Geometry drawingGeometry = null;
            try
            {
                if (geometryAbbrev != null)
                {
                    // A markup string that fails to parse is caught below and yields null.
                    return Geometry.Parse(geometryAbbrev);
                }
                foreach (var child in geometryDrawingNode.ChildNodes)
                {
                    if (child is XmlNode)
                    {
                        XmlNode childAsNode = (XmlNode)child;
                        if (childAsNode.Name.ToUpper().Equals("GeometryDrawing.Geometry".ToUpper()))
                        {
                            foreach (var another in childAsNode.ChildNodes)
                            {
                                if ((another is XmlNode) == false)
                                {
                                    continue;
                                }
                                if (((XmlNode)another).Name.ToUpper().Equals("PathGeometry".ToUpper()) == false)
                                {
                                    continue;
                                }
                                // Both Transform and Figures are required. If either is missing,
                                // the exception discards the whole drawing, including any
                                // PathGeometry already read.
                                string transformText = ((XmlNode)another).Attributes["Transform"].InnerText.Trim();
                                Geometry figuresGeometry = Geometry.Parse(((XmlNode)another).Attributes["Figures"].InnerText.Trim());
                                PathGeometry pathGeometry = new PathGeometry();
                                pathGeometry.AddGeometry(figuresGeometry);
                                pathGeometry.Transform = Transform.Parse(transformText);
                                // Only the last PathGeometry under the geometry is kept, because each
                                // pass overwrites the one before.
                                drawingGeometry = pathGeometry;
                            }
                            
                        }
                    } 
                }
            }
            catch (Exception)
            {
                return null;
            }

            // Null when no PathGeometry was found under a GeometryDrawing.Geometry element.
            return drawingGeometry;
        }
    }
}
