#include	"Profile.h"
#include	"SensorlessMarco.srt"

//FPPA1：无感换相
uint16_t	SB_rpm;
uint16_t	CN_SPD;
bit			StartBLDCBit;
bit			SPD_Get_Bit;
bit			FanProtectBit;
byte		Step;

void	Commutation (void)
{
	Step++;
	if (Step >= 6)	Step = 0;
	COMMUTATE	Step;
}

void	FPPA1 (void)
{
	$ PWM_AH_PIN out,low;
	$ PWM_BH_PIN out,low;
	$ PWM_CH_PIN out,low;
	$ PWM_AL_PIN out,low;
	$ PWM_BL_PIN out,low;
	$ PWM_CL_PIN out,low;

	while (1)
	{
		if (!StartBLDCBit || FanProtectBit)
		{
			ALL_OFF;
			continue;
		}
		//等待反电动势过零后换相
		WAIT_ZCP	MAX_VBEMF_CYCLE_US;
		.delay		Delay_Commutation_Angle;
		Commutation();
		CN_SPD = T16_Cnt;
		SPD_Get_Bit = 1;
	}
}
