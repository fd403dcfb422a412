#include	"Profile.h"

uint24_t	Data;
uint16_t	Data_w0;
uint16_t	Div_P;
uint16_t	ADC_Val;

void	IO_Init (void)
{
	pa	=	0b0000_0000;
	paph	=	_FIELD(BUTTON_PIN);
	padier	=	WorkReg;
}

void	PWM_Init (void)
{
	pwmgcubl	=	PWM_PERIOD & 0xFF;
	pwmgcubh	=	PWM_PERIOD >> 8;
	pwmgc		=	0b1000_0000 | (PWM_HIGH_SIDE_OUTPUT << 4) | (PWM_LOW_SIDE_OUTPUT << 3);
#if	COMPLEMENTARY_PWM == _ENABLE
	pwmdt		=	DEAD_TIME_CNT;
#endif
}

void	ADC_Read (void)
{
	adcc	=	0b1000_0000 | (A << 2);
	AD_Start	=	1;
	while (!AD_Done)	NULL;
	ADC_Val$1	=	adcrh;
	ADC_Val$0	=	adcrl;
}

//Data = Div_P * A
void	MUL_16_8 (void)
{
	byte	m = A;
	Data = 0;
	while (m)
	{
		Data += Div_P;
		m--;
	}
}

//Data = Data / Div_P$0，Data_w0为商的低16位
void	DIV_24_BY_8 (void)
{
	uint24_t	q = 0;
	while (Data >= Div_P$0)
	{
		Data -= Div_P$0;
		q++;
	}
	Data = q;
	Data_w0 = q;
}
