/*
 * Holds a student's program participation flags as enum-valued properties and summarises them in
 * two ways. ToString lists the descriptions of the flags that differ from their "no value" member.
 * NoCodes reports whether the numeric values of most of the flags add up to zero. Setters store
 * values unchanged, so both summaries reflect whatever was last assigned.
 */
using System;
using System.Text;
using DormeVik.Model;

namespace DormeVik.Roster
{
	/// <summary>
	/// Summary description for ProgramStatus.
	/// </summary>
	using Model;
	/// <summary>
	/// Being serializable makes every private field below part of the serialized state, including
	/// fields that neither summary reads.
	/// </summary>
	[Serializable] 
	public class ProgramStatus
	{
        public ProgramStatus()
        { 
            /* Empty Constructor */ 
        }

        private SpecialEducationStatus m_specialeducationstatus;
        private EconomicDisadvantageStatus m_econmicdisadvantagestatus;
        private Title1Status m_title1;
        private LEPStatus m_lep;
        private AtRiskStatus m_atrisk;
        private CareerTechStatus m_careertech;
        private GTStatus m_gt;
        private BilingualStatus m_bilingual;
        private ESLStatus m_esl;
        /// <summary>
        /// This is the only field with an explicit start value. Every other enum field starts at
        /// whichever member has numeric value 0.
        /// </summary>
        private InstructionalSetting m_instructionalsetting = InstructionalSetting.Unknown;
        private Section504Status m_section504;

        private RTIStatus m_rtistatus;
        /// <summary>
        /// MigrantStatus and HomelessStatus are stored and exposed, but neither ToString nor
        /// NoCodes reads them.
        /// </summary>
        private MigrantStatus m_migrantStatus;
        private HomelessStatus m_homelessStatus;
        

        public SpecialEducationStatus SpecialEducation
        {
            get
            {
                return m_specialeducationstatus;
            }
            set
            {
                m_specialeducationstatus = value;
            }

        }//end property
        public EconomicDisadvantageStatus EconomicDisadvantage
        {
            get
            {
                return m_econmicdisadvantagestatus;
            }

            set
            {
                m_econmicdisadvantagestatus = value;
            }
        }

        public Title1Status Title1
        {
            get
            {
                return m_title1;
            }//end get

            set
            {
                m_title1 = value;
            }//end set

        }//end property
        public LEPStatus LEP
        {
            get
            {
                return m_lep;
            }//end get

            set
            {
                m_lep = value;
            }//end set

        }//end property
        public AtRiskStatus AtRisk
        {
            get
            {
                return m_atrisk;
            }//end get
            
            set
            {
                m_atrisk = value;
            }//end set

        }
        public CareerTechStatus CareerTech
        {
            get
            {
                return m_careertech;
            }//end get

            set
            {
                m_careertech = value;
            }//end set

        }//end property
        public GTStatus GT
        {
            get
            {
                return m_gt;
            }

            set
            {
                m_gt = value;
            }
        }
        public BilingualStatus Bilingual
        {
            get
            {
                return m_bilingual;
            }

            set
            {
                m_bilingual = value;
            }
        }//end bilingual

        public ESLStatus ESL
        {
            get
            {
                return m_esl;
            }
            set
            {
                m_esl = value;
            }
        }//end esl

        public InstructionalSetting InstructionalSetting
        {
            get
            {
                return m_instructionalsetting;
            }
            set
            {
                m_instructionalsetting = value;
            }
        }//end InstructionalSetting

        public Section504Status Section504
        {
            get
            {
                return m_section504;
            }

            set
            {
                m_section504 = value;
            }
        }

        public RTIStatus RTIStatus
        {
            get
            {
                return m_rtistatus;
            }
            set
            {
                m_rtistatus = value;
            }
        }

        public MigrantStatus MigrantStatus
        {
            get
            {
                return m_migrantStatus;
            }
            set
            {
                m_migrantStatus = value;
            }
        }

        public HomelessStatus HomelessStatus
        {
            get
            {
                return m_homelessStatus;
            }
            set
            {
                m_homelessStatus = value;
            }
        }
        #region Safe Text Representation

        /// <summary>
        /// Appends one entry per qualifying flag in this fixed order, each followed by ", ", then
        /// trims the final separator. With only Title1 and GT moved off Unknown, the builder holds
        /// "T, G, " and the result is "T, G", where T and G are their enum descriptions.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();

            // Most checks include a flag whenever it differs from its Unknown, None or
            // NotApplicable member. AtRisk and Bilingual are the exceptions: they appear only when
            // they equal one specific member, so any other value of theirs is left out.
            if (SpecialEducation != SpecialEducationStatus.Unknown)
                ret.Append(EnumConverter.GetEnumDescription(SpecialEducation) + ", ");

            if (InstructionalSetting != InstructionalSetting.Unknown)
                ret.Append(EnumConverter.GetEnumDescription(InstructionalSetting) + ", ");

            if (AtRisk == AtRiskStatus.AtRisk)
                ret.Append(EnumConverter.GetEnumDescription(AtRisk) + ", ");

            if (Title1 != Title1Status.Unknown)
                ret.Append(EnumConverter.GetEnumDescription(Title1) + ", ");

            // Every value other than None is written as the same fixed text, not as its own enum
            // description.
            if(EconomicDisadvantage != EconomicDisadvantageStatus.None)
                ret.Append("Economic Disadvantage, ");

            if (Section504 != Section504Status.None)
                ret.Append(EnumConverter.GetEnumDescription(Section504) + ", ");

            if (Bilingual == BilingualStatus.Bilingual)
                ret.Append(EnumConverter.GetEnumDescription(Bilingual) + ", ");

            if (ESL != ESLStatus.None)
                ret.Append(EnumConverter.GetEnumDescription(ESL) + ", ");

            if (LEP != LEPStatus.None)
                ret.Append(EnumConverter.GetEnumDescription(LEP) + ", ");

            if (CareerTech != CareerTechStatus.None)
                ret.Append(EnumConverter.GetEnumDescription(CareerTech) + ", ");

            if (GT != GTStatus.Unknown)
                ret.Append(EnumConverter.GetEnumDescription(GT) + ", ");

            // RTIStatus is compared against its own NotApplicable member. This is the last flag
            // checked, so its entry, when present, ends the list.
            if (RTIStatus != RTIStatus.NotApplicable)
                ret.Append(EnumConverter.GetEnumDescription(RTIStatus) + ", ");


            //Remove the last ', ' from the string
            if (ret.Length > 0)
                ret.Length -= 2;

            // If no flag qualified, nothing was appended, the length stayed 0 and no trim
            // happened, so the result is the empty string.
            return ret.ToString();
        }//end method

        /// <summary>
        /// Casts eleven of the enums to int and adds them, returning true only when the total is 0.
        /// For example, if every listed flag is at its 0 member the total is 0 and the result is
        /// true, while one flag at value 2 makes it false. InstructionalSetting, MigrantStatus and
        /// HomelessStatus are not part of the sum, so changing them never affects this result.
        /// </summary>
        public bool NoCodes
        {
            get
            {
                int s = 0;

                s += (int)SpecialEducation;
                s += (int)EconomicDisadvantage;
                s += (int)Title1;
                s += (int)LEP;
                s += (int)AtRisk;
                s += (int)CareerTech;
                s += (int)GT;
                s += (int)Bilingual;
                s += (int)ESL;
                s += (int)Section504;
                s += (int)RTIStatus;

                // The result depends only on the total, not on which flags were set. Adding a flag
                // to this check therefore means adding another line to the sum above.
                if (s == 0)
                    return true;
                else
                    return false;
            }//end get
        }//end property

        #endregion //Safe Text representation
       
	}
}
