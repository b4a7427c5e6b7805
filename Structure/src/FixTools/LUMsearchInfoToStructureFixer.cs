/*
 * Fills in a missing IK rating, appliance class and IP design category on each luminaire, taking
 * the values from the LS_AttributeValues table. FixIssue opens the database and calls
 * InitRequiredData, which loads that table and the level-2 design categories into fields once. It
 * then loads each luminaire and runs three independent fix steps on it. Each step leaves the
 * article alone if it already has a value; otherwise it scans the attribute rows whose
 * ArticleNodeID equals the article's ID and returns a flag. The luminaire is saved only when at
 * least one of those flags is true. The lookup helpers read the shared fields, so they depend on
 * InitRequiredData having succeeded first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.FixTools
{
    internal class LUMsearchInfoToStructureFixer : IIssueFixer
    {
        // fields
        private DBA _dba;
        /// <summary>
        /// Candidate DCIP categories for GetSearchCriterion; the instances in this list are handed
        /// out to articles directly.
        /// </summary>
        private List<DesignCategory> _designCategoryList;
        /// <summary>
        /// Whole LS_AttributeValues table held in memory; each lookup helper scans every row of it
        /// for every luminaire.
        /// </summary>
        private DataTable _lsAttributesTable;
        private string _pathToDatabase;

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // An empty path or a missing file ends the call before any database object is created.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !File.Exists(pathToDatabaseToUpdate))
            {
                return;
            }
            _pathToDatabase = pathToDatabaseToUpdate;
            _dba = new DBA(_pathToDatabase, false);
            // With no attribute rows there is nothing to copy, so no luminaire is loaded or saved.
            if (!InitRequiredData())
            {
                return;
            }
            var allLuminaires = _dba.GetLuminaireTable(false);
            foreach (DataRow row in allLuminaires.Rows)
            {
                // An unboxing cast, so the first column must hold an Int32; any other type throws
                // InvalidCastException and ends the whole run.
                var luminaireId = (int)row[0];
                // get the luminaire
                var luminaire = _dba.GetLuminaireUsingFileCache(luminaireId, 0);
                // fix IK rating
                var ikrSuccess = FixIKRating(luminaire);
                // fix applianceClass (in new structure its a article property)
                var apcSuccess = FixApplianceClass(luminaire);
                // fix IPRating
                var iprSuccess = FixIPRating(luminaire);
                // save the article only if its changed
                if (ikrSuccess || apcSuccess || iprSuccess)
                    _dba.SaveSimpleLuminaire(luminaire, false);
            }
        }

        public bool UpdateRequired()
        {
            // since 3.8.2.3 (this version comes with an updated LUMsearchPro version we don have to fix this db issue)
            if (!Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.8.2.1"))
            {
                return false;
            }
            return true;
        }

        private bool InitRequiredData()
        {
            try
            {
                // read in fields list
                string query = "SELECT * "
                    + "FROM LS_AttributeValues;";
                _lsAttributesTable = _dba.ExecuteDBQuery(query, null, true);
                _designCategoryList = _dba.GetDesignCategoryList(2, 0, false);
                // This check runs after both loads, so an empty attribute table still leaves the
                // category list filled but reports failure.
                if (_lsAttributesTable == null || _lsAttributesTable.Rows == null || _lsAttributesTable.Rows.Count <= 0)
                {
                    return false;
                }
            }
            catch
            { // cant get all data that we need
                // Any exception from either load is turned into a failed init instead of
                // propagating, and FixIssue then returns quietly.
                return false;
            }
            return true;
        }


        /// <summary>
        /// Runs only for articles without any DCIP category; it builds the code from the two IP
        /// attribute values and matches it against category names.
        /// </summary>
        private bool FixIPRating(Article article)
        {
            // hasFix enough
            if (ArticleHasIPValues(article))
                return false;

            // try to fix it
            string lsIPValue = GetLSIPValue(article);
            if (lsIPValue != null)
                return SetIPValuesForArticle(article, lsIPValue);

            // no data who we can fix it
            return false;
        }

        /// <summary>
        /// Returns true unless GetSearchCriterion throws, including when no category matched and
        /// nothing was added, so FixIPRating passes true on to FixIssue in that case as well.
        /// </summary>
        private bool SetIPValuesForArticle(Article article, string lsIpValues)
        {
            DesignCategory category = null;

            try
            {
                // find the right design criteria 
                if (GetSearchCriterion("DCIP", lsIpValues, out category))
                    article.DesignCategories.Add(category);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null or empty category list yields false, and so does a list without a DCIP subtype;
        /// the first DCIP entry found yields true.
        /// </summary>
        private bool ArticleHasIPValues(Article article)
        {
            if (article.DesignCategories != null && article.DesignCategories.Count > 0)
            {
                foreach (DesignCategory category in article.DesignCategories)
                {
                    if (category.NodeSubType.Equals((int)StructureEnums.NodeSubTypes.DCIP))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first LandenoDefined category of the given subtype whose name matches
        /// case-insensitively. Enum.Parse throws when criterionName is not a NodeSubTypes name.
        /// </summary>
        private bool GetSearchCriterion(string criterionName, string criterionValue, out DesignCategory category)
        {
            category = null;

            // level 2
            var neededSearchCriterion = (StructureEnums.NodeSubTypes)Enum.Parse(typeof(StructureEnums.NodeSubTypes), criterionName, true);
            foreach (DesignCategory designCritTemp in _designCategoryList)
            {
                if (designCritTemp.NodeSubType == (int)neededSearchCriterion)
                {
                    // level 3
                    foreach (LanguageDependentInformation LdiTemp in designCritTemp.LangDepInfos)
                    {
                        // Three conditions must all hold: the content matches ignoring case, the
                        // entry is a design-criteria name, and LandenoDefined is 1. An IP code
                        // such as "65" therefore matches only a DMS-defined name "65", not a
                        // criterion created elsewhere with the same text.
                        if (string.Equals(LdiTemp.Content, criterionValue, StringComparison.InvariantCultureIgnoreCase)
                        && LdiTemp.InformationTypeID == (int)StructureEnums.InformationTypes.DesigncriteriaName
                        && LdiTemp.LandenoDefined == 1 // design criterias within DMS database; FYI: LUMISearch can create SearchCriteria too!
                        )
                        {
                            category = designCritTemp;
                            // The object is shared with _designCategoryList, so LinkOnly is set on
                            // that list entry and the same instance is added to every article that
                            // matches.
                            category.LinkOnly = true; // dc are saved only once within database;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private string GetLSIPValue(Article article)
        {
            // -1 means "not found"; a code is produced only when both halves were read.
            int ip1 = -1;
            int ip2 = -1;
            try
            {
                foreach (DataRow row in _lsAttributesTable.Rows)
                {
                    // Rows are not stopped at the first hit, so when an attribute appears twice
                    // for the article, the last row's value is the one kept.
                    if (Convert.ToInt32(row["ArticleNodeID"]) == article.ID)
                    {
                        if (Convert.ToInt32(row["AttributeID"]) == (Int32)(StructureEnums.NodeSubTypes.DCIPfirst))
                        {
                            ip1 = Convert.ToInt32(row["SingleValue"]);
                        }
                        if (Convert.ToInt32(row["AttributeID"]) == (Int32)(StructureEnums.NodeSubTypes.DCIPsecond))
                        {
                            ip2 = Convert.ToInt32(row["SingleValue"]);
                        }
                    }
                }
            }
            catch
            { // full ignore this issue
            }
            // The two numbers are concatenated: ip1 = 6 and ip2 = 5 give "65", while ip1 = 6 and
            // ip2 = 10 give "610".
            if (ip1 != -1 && ip2 != -1)
                return ip1.ToString() + ip2.ToString();
            else
                return null;
        }

        /// <summary>
        /// The first row of this article whose AttributeID is one of the IK criteria decides the
        /// result. With no such row, or on an exception, the method returns the empty string, which
        /// FixIKRating treats as no data.
        /// </summary>
        private string GetLSIKValue(Article article)
        {
            string result = string.Empty;
            try
            {
                foreach (DataRow row in _lsAttributesTable.Rows)
                {
                    if (Convert.ToInt32(row["ArticleNodeID"]) == article.ID && Convert.ToInt32(row["ArticleNodeID"]) == article.ID)
                    {
                        switch (Convert.ToInt32(row["AttributeID"]))
                        {
                            // IKshow00 is the criterion that maps to "IK00"; every other case maps
                            // IKnn to "IKnn".
                            case (int)StructureEnums.Criteria.IKshow00:
                                return "IK00";
                            case (int)StructureEnums.Criteria.IK01:
                                return "IK01";
                            case (int)StructureEnums.Criteria.IK02:
                                return "IK02";
                            case (int)StructureEnums.Criteria.IK03:
                                return "IK03";
                            case (int)StructureEnums.Criteria.IK04:
                                return "IK04";
                            case (int)StructureEnums.Criteria.IK05:
                                return "IK05";
                            case (int)StructureEnums.Criteria.IK06:
                                return "IK06";
                            case (int)StructureEnums.Criteria.IK07:
                                return "IK07";
                            case (int)StructureEnums.Criteria.IK08:
                                return "IK08";
                            case (int)StructureEnums.Criteria.IK09:
                                return "IK09";
                            case (int)StructureEnums.Criteria.IK10:
                                return "IK10";
                        }
                    }
                }
            }
            catch
            { // full ignore this issue
            }
            return result;
        }

        /// <summary>
        /// Only a null or empty ApplianceClass is filled; an existing value is never overwritten.
        /// </summary>
        private bool FixApplianceClass(Article article)
        {
            // hasFix enough
            if (!string.IsNullOrEmpty(article.ApplianceClass))
                return false;

            // try to fix it
            string lsApplianceClassValue = GetLSApplianceClassValue(article);
            if (!string.IsNullOrEmpty(lsApplianceClassValue))
            {
                article.ApplianceClass = lsApplianceClassValue;
                return true;
            }

            // no data we can fix it
            return false;
        }

        /// <summary>
        /// The first matching row of this article wins. The returned digit is stored directly as
        /// ApplianceClass and does not follow the enum member's number, e.g. ApplianceClass2 gives
        /// "0".
        /// </summary>
        private string GetLSApplianceClassValue(Article article)
        {
            try
            {
                foreach (DataRow row in _lsAttributesTable.Rows)
                {
                    if (Convert.ToInt32(row["ArticleNodeID"]) == article.ID)
                    {
                        switch (Convert.ToInt32(row["AttributeID"]))
                        {
                            case (int)StructureEnums.Criteria.ApplianceClass0:  // three: AppliancClass0
                                return "3";
                            case (int)StructureEnums.Criteria.ApplianceClass01: // two:   AppliancClass1
                                return "2";
                            case (int)StructureEnums.Criteria.ApplianceClass2:  // zero:  AppliancClass2
                                return "0";
                            case (int)StructureEnums.Criteria.ApplianceClass3:  // one:   AppliancClass3
                                return "1";
                        }
                    }
                }
            }
            catch
            { // full ignore this issue
            }
            return string.Empty;
        }

        /// <summary>
        /// Only a null or empty IkRating is filled, using the text from GetLSIKValue such as
        /// "IK08".
        /// </summary>
        private bool FixIKRating(Article article)
        {
            // hasFix enough
            if (!string.IsNullOrEmpty(article.IkRating))
                return false;

            // try to fix it
            string lsIKValue = GetLSIKValue(article);
            if (!string.IsNullOrEmpty(lsIKValue))
            {
                article.IkRating = lsIKValue;
                return true;
            }

            // no data we can fix it
            return false;
        }
    }
}
