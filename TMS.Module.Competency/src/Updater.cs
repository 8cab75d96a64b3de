/*
 * Seeds lookup and sample data after each schema update. It makes sure the competence types Skill,
 * Behaviour and Knowledge exist and, only in the run that first creates Knowledge, adds eleven
 * sample competences bound to that new type. Every record is found by an exact Name match before
 * it is created, so rerunning on a seeded database adds nothing. All lookups and new objects go
 * through the Session handed to the constructor.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Updating;
using TMS.Module.Competency;
using DevExpress.Data.Filtering;

namespace TMS.Module.Competency
{
    public class Updater : ModuleUpdater
    {
        /// <summary>
        /// Passes the session and the database's current version straight to ModuleUpdater; the
        /// class keeps no state of its own.
        /// </summary>
        public Updater(Session session, Version currentDBVersion)
            : base(session, currentDBVersion)
        { }

        /// <summary>
        /// The base update runs first, then the types are checked in the order Skill, Behaviour,
        /// Knowledge.
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();

            // The criteria tests Name for equality, so a type named 'Skills' would not count, and
            // a new 'Skill' would be added beside it.
            CompetenceType _type = Session.FindObject<CompetenceType>(CriteriaOperator.Parse("Name == 'Skill'"));

            if (_type == null)
            {
                CompetenceType newType = new CompetenceType(Session);
                newType.Name = "Skill";
                newType.Save();
            }

            // The same variable is reused; each lookup's result matters only for its own null
            // test.
            _type = Session.FindObject<CompetenceType>(CriteriaOperator.Parse("Name == 'Behaviour'"));

            if (_type == null)
            {
                CompetenceType newType = new CompetenceType(Session);
                newType.Name = "Behaviour";
                newType.Save();
            }

            _type = Session.FindObject<CompetenceType>(CriteriaOperator.Parse("Name == 'Knowledge'"));

            // The sample competences are nested here, so they are only examined when Knowledge is
            // missing; for example, a database that has Knowledge but lacks Java gets no Java from
            // this run.
            if (_type == null)
            {
                CompetenceType newType = new CompetenceType(Session);
                newType.Name = "Knowledge";
                newType.Save();

                // Each sample is guarded by its own name lookup, so a partly seeded set is
                // completed without duplicates.
                Competence _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'CorelDraw'"));

                // A competence already named CorelDraw is left as it is, including its
                // CompetenceType.
                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "CorelDraw";
                    // Uses the new Knowledge object directly, so no second lookup of the type is
                    // needed.
                    newCompetence.CompetenceType = newType;
                    // Saving runs Competence.OnSaving, which fills CreatedBy only if a current
                    // user is found.
                    newCompetence.Save();
                }

                // The match is exact: 'Java' does not find 'JavaScript', so both are seeded as
                // separate rows.
                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'Java'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "Java";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'IT_Skills'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "IT_Skills";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'MS_Excel'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "MS_Excel";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'Databases'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "Databases";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'Oracle'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "Oracle";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'SAP_HR'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "SAP_HR";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'VBScript'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "VBScript";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'SAP_R3'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "SAP_R3";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'Fortran'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "Fortran";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

                // This is the last of the eleven samples; all of them share the Knowledge type and
                // have no profiles or plans attached.
                _competence = Session.FindObject<Competence>(CriteriaOperator.Parse("Name == 'JavaScript'"));

                if (_competence == null)
                {
                    Competence newCompetence = new Competence(Session);
                    newCompetence.Name = "JavaScript";
                    newCompetence.CompetenceType = newType;
                    newCompetence.Save();
                }

            }
        }
    }
}
