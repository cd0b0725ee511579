using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Common.Settings {
    /**
     *  Clase utilizada para almacenar la lista de archivos recientes al fichero xml
     *  de configuración del programa.
     */

    public class RecentFiles {
        /**
         * Archivo xml de configuración de Common
         */
        private string programConfigFilePathname;
        /**
         * Árbol xml 
         */
        private XmlDocument recentFilesXMLDocument;
        /**
         * Lista con los archivos más recientemente abiertos
         */
        private List<string> recentFiles;

        /**
         * Carga el fichero xml con la lista de archivos recientes
         * @param path    Ruta del fichero xml
         */
        public RecentFiles(String filePathname) {
            recentFilesXMLDocument = new XmlDocument();
            recentFiles = new List<string>(36);
            programConfigFilePathname = filePathname;
            try {
                recentFilesXMLDocument.Load(programConfigFilePathname);
            } catch (Exception exc) {
                // The default copy is only attempted when the first load fails, and it replaces an
                // unreadable file at the target.
                File.Copy(Environment.CurrentDirectory + GetString(1300), filePathname, true);
                try {
                    recentFilesXMLDocument.Load(programConfigFilePathname);
                } catch (Exception) {
                    // A null document makes the insert, delete and read methods return without
                    // doing anything.
                    recentFilesXMLDocument = null;
                    throw new Exception(GetString(1336) + exc.Message);
                }
            }
        }

        /**
         *  Devuelve la lista con los archivos recientemente abiertos
         *            
         *  @return Lista con los archivos recientemente abiertos
         */
        public List<string> RecentFilesList {
            get {
                // Returns the internal list itself, so callers see later reloads and can modify it
                // directly.
                return recentFiles;
            }
        }

        /**
         *  Inserta un nuevo archivo de la lista de archivos recientemente abiertos, actualizando todas
         *  las propiedades xml
         *  
         *  @param pathname Dirección del archivo que hay que añadir a la lista de archivos
         *                  recientemente abiertos
         *  @throws Exception
         */
        public void InsertRecentFile(String pathname) {
            int i;
            if (recentFilesXMLDocument == null) {
                return;
            }
            try {
                // The list is reloaded from the XML before every change, so the in-memory list
                // always mirrors the file rather than earlier calls.
                ReadRecentFilesList();
                StringBuilder builder = new StringBuilder();
                for (i = 0; i < recentFiles.Count; i++) {
                    // The trimmed argument is compared and stored, so a path with surrounding spaces
                    // is matched on the next insert.
                    if (pathname.Trim().Equals(recentFiles[i])) {
                        break;
                    }
                }
                // A file already in the list is moved to the end instead of duplicated; only a new
                // file at the 36-entry limit evicts the oldest one at position 0.
                if (i < recentFiles.Count) {
                    recentFiles.RemoveAt(i);
                } else if (recentFiles.Count >= 36) {
                    recentFiles.RemoveAt(0);
                }
                recentFiles.Add(pathname.Trim());
                // The count is written before the entries, so the file states how many numbered
                // entries are valid; entries beyond the count are left in place but no longer
                // read.
                recentFilesXMLDocument[GetString(1436)][GetString(1462)].InnerText = recentFiles.Count.ToString();
                for (i = recentFiles.Count - 1; i >= 0; i--) {
                    builder.Remove(0, builder.Length);
                    builder.Append(GetString(1486) + i.ToString());
                    // Entry index i holds list position Count-i-1, so the newest file (last in the
                    // list) is stored at index 0. With 3 files [a,b,c], entry 0 gets c, entry 1
                    // gets b, entry 2 gets a.
                    recentFilesXMLDocument[GetString(1436)][builder.ToString()].InnerText = recentFiles[recentFiles.Count - i - 1];
                }
                recentFilesXMLDocument.Save(programConfigFilePathname);
            }
            catch {
                throw new Exception(GetString(1506));
            }
        }

        /**
         *  Elimina todos los archivos recientemente abiertos
         */
        public void CleanRecentFileList() {
            StringBuilder builder;
            int i = 0;
            try {
                ReadRecentFilesList();
                // Reading happens first so the loop below knows how many numbered entries to blank
                // out.
                recentFilesXMLDocument[GetString(1436)][GetString(1462)].InnerText = GetString(542);
                builder = new StringBuilder();
                for (i = recentFiles.Count - 1; i >= 0; i--) {
                    builder.Remove(0, builder.Length);
                    builder.Append(GetString(1486) + i.ToString());
                    recentFilesXMLDocument[GetString(1436)][builder.ToString()].InnerText = GetString(1608);
                }
                recentFilesXMLDocument.Save(programConfigFilePathname);
                recentFiles.Clear();
            }
            catch (Exception) {
                throw new Exception(GetString(1620));
            }
        }

        /**
         *  Borra un archivo de la lista de archivos recientemente abiertos, actualizando todas las
         *  propiedades xml.
         *  
         *  @param pathname Dirección del archivo que hay que borrar
         *  @throws Exception
         */
        public void DeleteRecentFile(string pathname) {
            int i;
            if (recentFilesXMLDocument == null) {
                return;
            }
            try {
                ReadRecentFilesList();
                StringBuilder builder = new StringBuilder();
                for (i = 0; i < recentFiles.Count; i++) {
                    if (pathname.Trim().Equals(recentFiles[i])) {
                        break;
                    }
                }
                if (i < recentFiles.Count) {
                    recentFiles.RemoveAt(i);
                }
                recentFilesXMLDocument[GetString(1436)][GetString(1462)].InnerText = recentFiles.Count.ToString();
                for (i = recentFiles.Count - 1; i >= 0; i--) {
                    builder.Remove(0, builder.Length);
                    builder.Append(GetString(1486) + i.ToString());
                    recentFilesXMLDocument[GetString(1436)][builder.ToString()].InnerText = recentFiles[recentFiles.Count - i - 1];
                }
                recentFilesXMLDocument.Save(programConfigFilePathname);
            }
            catch {
                throw new Exception(GetString(1620));
            }
        }

        /**
         *  Agrega desde el fichero xml a la lista interna de archivos recientes todos los archivos
         *  disponibles en el fichero xml
         *  
         *  @throws Exception
         */
        public void ReadRecentFilesList() {
            if (recentFilesXMLDocument == null) {
                return;
            }
            try {
                recentFiles.Clear();
                // Any missing node, or a count that is not an integer, is reported as a single
                // generic exception and the list stays cleared.
                int count = Convert.ToInt32(recentFilesXMLDocument[GetString(1436)][GetString(1462)].InnerText.Trim());
                StringBuilder builder = new StringBuilder();
                // Reading from the highest index down to 0 rebuilds the list oldest first, the
                // reverse of how it is written, so the last list element is the newest file.
                for (int i = count - 1; i >= 0; i--) {
                    builder.Remove(0, builder.Length);
                    builder.Append(GetString(1486) + i.ToString());
                    recentFiles.Add(recentFilesXMLDocument[GetString(1436)][builder.ToString()].InnerText);
                }
            }
            catch {
                throw new Exception(GetString(1726));
            }
        }

        private static string GetString(int id) {
            return StringTable.GetString(id);
        }
    }
}
