#ifndef _FUNCDEF_H
#define _FUNCDEF_H

void	IO_Init (void);
void	PWM_Init (void);
void	ADC_Read (void);	//A为通道，结果在ADC_Val
extern	uint16_t	ADC_Val;

#endif
