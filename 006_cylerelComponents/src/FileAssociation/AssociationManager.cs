/*
 * Checks and sets which ProgID a set of file extensions maps to, using a FileAssociationInfo per
 * extension. When an executable is given, it also uses a ProgramAssociationInfo for the ProgID
 * itself.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace cylerel.Components.FileAssociation
{
    class AssociationManager
    {
        /// <summary>
        /// Returns, in input order, the extensions that have no entry or that map to another
        /// ProgID. An empty result means every extension already matches.
        /// </summary>
        public string[] CheckAssociation(string progId, params string[] extensions)
        {
            List<string> unassociated = new List<string>();

            FileAssociationInfo fai;

            foreach (string ext in extensions)
            {
                fai = new FileAssociationInfo(ext);

                if (!fai.Exists || fai.ProgID != progId)
                    unassociated.Add(ext);
            }

            return unassociated.ToArray();
        }

        /// <summary>
        /// The extensions come as an array, so a ProgID followed by extensions alone calls the
        /// overload below.
        /// </summary>
        public void Associate(string progId, string executablePath, string[] extensions)
        {
            FileAssociationInfo fai;

            foreach (string ext in extensions)
            {
                fai = new FileAssociationInfo(ext);

                // A missing extension entry is created first so that the ProgID can then be set on
                // it; an existing entry is repointed.
                if (!fai.Exists)
                    fai.Create(progId);

                fai.ProgID = progId;
            }

            ProgramAssociationInfo pai = new ProgramAssociationInfo(progId);

            if (!pai.Exists)
                pai.Create();

            // Adds an open verb that runs executablePath to the ProgID, creating the ProgID entry
            // first if it is missing.
            pai.AddVerb(new ProgramVerb("open", executablePath));
        }

        public void Associate(string progId, params string[] extensions)
        {
            FileAssociationInfo fai;

            foreach (string ext in extensions)
            {
                fai = new FileAssociationInfo(ext);

                if (!fai.Exists)
                    fai.Create(progId);

                fai.ProgID = progId;
            }
        }
    }
}
